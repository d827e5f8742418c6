/*
 * Extends TreeView so each node's Tag carries a DataRow whose ColumnNameID column identifies it.
 * Node lookups walk a flattened depth-first list from GetAllTreeNodes, by row identity or by ID
 * value, and the select, check, collapse and expand helpers build on those lookups. The ID list
 * properties turn checked, collapsed and expanded state into strings and back, so tree state can
 * be saved and reapplied after the nodes are rebuilt. Right-click selects the node under the
 * pointer, and double-clicks on checkboxes are turned into single clicks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace iTunes2Spotify.Controls
{
    public partial class iTreeView : TreeView
    {
        public iTreeView()
            : base()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Getter casts the selected node's Tag, so a selected node whose Tag is not a DataRow
        /// throws. The setter selects the node holding that exact row object and does nothing when
        /// none is found.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataRow SelectedDataRow
        {
            get
            {
                DataRow selectedDataRow = null;

                if (this.SelectedNode != null)
                {
                    selectedDataRow = (DataRow)this.SelectedNode.Tag;
                }

                return selectedDataRow;
            }
            set
            {
                this.SelectTreeNode(value);
            }
        }

        /// <summary>
        /// Getter lists the ID column of every checked node in tree order. The setter only adds
        /// checks and leaves nodes checked that are not listed; strings are parsed to Int64, so
        /// they match only rows whose ID column holds Int64 values.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<string> CheckedIDs
        {
            get
            {
                List<string> idList = new List<string>();

                foreach (DataRow dataRow in this.GetCheckedDataRows())
                {
                    idList.Add(dataRow[this.ColumnNameID].ToString());
                }

                return idList;
            }
            set
            {
                foreach (string id in value)
                {
                    this.CheckTreeNode(Convert.ToInt64(id));
                }
            }
        }

        /// <summary>
        /// Getter lists IDs of collapsed nodes with a DataRow tag, leaf nodes included. The setter
        /// collapses matches and leaves other nodes unchanged.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<string> CollapsedIDs
        {
            get
            {
                List<string> idList = new List<string>();

                foreach (TreeNode treeNode in this.GetAllTreeNodes())
                {
                    if (!treeNode.IsExpanded && treeNode.Tag is DataRow)
                    {
                        idList.Add(((DataRow)treeNode.Tag)[this.ColumnNameID].ToString());
                    }
                }

                return idList;
            }
            set
            {
                foreach (string id in value)
                {
                    this.CollapseTreeNode(Convert.ToInt64(id));
                }
            }
        }

        /// <summary>
        /// Setter expands each listed ID that is found; unknown IDs are ignored. Each ID costs a
        /// full scan of the tree.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<string> ExpandedIDs
        {
            get
            {
                List<string> idList = new List<string>();

                foreach (TreeNode treeNode in this.GetAllTreeNodes())
                {
                    if (treeNode.IsExpanded && treeNode.Tag is DataRow)
                    {
                        idList.Add(((DataRow)treeNode.Tag)[this.ColumnNameID].ToString());
                    }
                }

                return idList;
            }
            set
            {
                foreach (string id in value)
                {
                    this.ExpandTreeNode(Convert.ToInt64(id));
                }
            }
        }

        /// <summary>
        /// Name of the DataRow column used as node ID by every ID-based method; must be set before
        /// any of them is used.
        /// </summary>
        public string ColumnNameID { get; set; }

        /// <summary>
        /// Right-click normally does not change selection in a TreeView; this makes SelectedNode
        /// and SelectedDataRow refer to the node that was right-clicked.
        /// </summary>
        private void iTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeNode treeNode = this.GetNodeAt(e.X, e.Y);

                if (treeNode != null)
                {
                    this.SelectedNode = treeNode;
                }
            }
        }

        /// <summary>
        /// A left double-click (0x0203) on a checkbox state image is passed on as a plain
        /// button-down, so it is handled like a single click on the checkbox. Double-clicks
        /// elsewhere, or without checkboxes, are untouched.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Suppress doubleclick on checkboxes
            if (m.Msg == 0x0203 && this.CheckBoxes)
            {
                Point pt = this.PointToClient(Cursor.Position);

                if (this.HitTest(pt).Location == TreeViewHitTestLocations.StateImage)
                {
                    m.Msg = 0x0201; //WM_LBUTTONDOWN
                }
            }

            base.WndProc(ref m);
        }

        public List<TreeNode> GetAllTreeNodes()
        {
            return this.GetAllTreeNodes(null);
        }

        /// <summary>
        /// Preorder traversal: each node is followed by all its descendants. With null it starts
        /// from the root nodes, otherwise the given node itself is excluded from the result.
        /// </summary>
        public List<TreeNode> GetAllTreeNodes(TreeNode node)
        {
            List<TreeNode> nodeList = new List<TreeNode>();

            foreach (TreeNode childNode in (node == null ? this.Nodes : node.Nodes))
            {
                nodeList.Add(childNode);

                nodeList.AddRange(this.GetAllTreeNodes(childNode));
            }

            return nodeList;
        }

        /// <summary>
        /// Compares with Equals on the boxed value, so types must match: a long ID does not equal
        /// an int column value. Returns the first match in preorder, or null.
        /// </summary>
        public TreeNode FindTreeNode(object id)
        {
            foreach (TreeNode treeNode in this.GetAllTreeNodes())
            {
                if (treeNode.Tag is DataRow && id.Equals(((DataRow)treeNode.Tag)[this.ColumnNameID]))
                {
                    return treeNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches by reference, not by column values, so a copy of the row with equal data is not
        /// found.
        /// </summary>
        public TreeNode FindTreeNode(DataRow dataRow)
        {
            foreach (TreeNode treeNode in this.GetAllTreeNodes())
            {
                if (treeNode.Tag == dataRow)
                {
                    return treeNode;
                }
            }

            return null;
        }

        public TreeNode SelectTreeNode(DataRow dataRow)
        {
            TreeNode treeNode = this.FindTreeNode(dataRow);

            if (treeNode != null)
            {
                this.SelectedNode = treeNode;
            }

            return treeNode;
        }

        public TreeNode CheckTreeNode(object id)
        {
            TreeNode treeNode = this.FindTreeNode(id);

            if (treeNode != null)
            {
                treeNode.Checked = true;
            }

            return treeNode;
        }

        public TreeNode CheckTreeNode(DataRow dataRow)
        {
            TreeNode treeNode = this.FindTreeNode(dataRow);

            if (treeNode != null)
            {
                treeNode.Checked = true;
            }

            return treeNode;
        }

        public TreeNode CollapseTreeNode(object id)
        {
            TreeNode treeNode = this.FindTreeNode(id);

            if (treeNode != null)
            {
                treeNode.Collapse();
            }

            return treeNode;
        }

        public TreeNode ExpandTreeNode(object id)
        {
            TreeNode treeNode = this.FindTreeNode(id);

            if (treeNode != null)
            {
                treeNode.Expand();
            }

            return treeNode;
        }

        /// <summary>
        /// With reverseOrder each row is inserted at the front, giving reverse preorder. Tags are
        /// cast without a type check, so a checked node with a non-DataRow tag throws.
        /// </summary>
        public List<DataRow> GetCheckedDataRows(bool reverseOrder = false)
        {
            List<DataRow> dataRowList = new List<DataRow>();

            foreach (TreeNode treeNode in this.GetAllTreeNodes())
            {
                if (treeNode.Checked)
                {
                    if (reverseOrder)
                    {
                        dataRowList.Insert(0, (DataRow)treeNode.Tag);
                    }
                    else
                    {
                        dataRowList.Add((DataRow)treeNode.Tag);
                    }
                }
            }

            return dataRowList;
        }

        /// <summary>
        /// The tree is hidden while every node changes and shown again afterwards, so it is not
        /// redrawn after each node.
        /// </summary>
        public void CheckAll()
        {
            this.Visible = false;

            foreach (TreeNode treeNode in this.GetAllTreeNodes())
            {
                treeNode.Checked = true;
            }

            this.Visible = true;
        }

        public void UncheckAll()
        {
            this.Visible = false;

            foreach (TreeNode treeNode in this.GetAllTreeNodes())
            {
                treeNode.Checked = false;
            }

            this.Visible = true;
        }

        /// <summary>
        /// Flips each node on its own; checking a parent does not change its children here.
        /// </summary>
        public void InvertCheck()
        {
            this.Visible = false;

            foreach (TreeNode treeNode in this.GetAllTreeNodes())
            {
                treeNode.Checked = !treeNode.Checked;
            }

            this.Visible = true;
        }
    }
}
