namespace Stetic
{
    /// <summary>
    /// Lets a Gtk.Bin subclass take the size of its child and hand its allocation on to it
    /// </summary>
    internal class BinContainer
    {
        /// <summary>
        /// Wires the bin's size request and allocation to its child. Without a child, neither
        /// handler changes the request or the allocation.
        /// </summary>
        public static BinContainer Attach(Gtk.Bin bin)
        {
            BinContainer container = new BinContainer();
            bin.SizeRequested += container.OnSizeRequested;
            bin.SizeAllocated += container.OnSizeAllocated;
            return container;
        }

        private void OnSizeRequested(object sender, Gtk.SizeRequestedArgs args)
        {
            Gtk.Bin bin = (Gtk.Bin)sender;
            // The bin asks for exactly its child's size, so it adds no border or spacing of its
            // own.
            if (bin.Child != null)
                args.Requisition = bin.Child.SizeRequest();
        }

        private void OnSizeAllocated(object sender, Gtk.SizeAllocatedArgs args)
        {
            Gtk.Bin bin = (Gtk.Bin)sender;
            if (bin.Child != null)
                bin.Child.Allocation = args.Allocation;
        }
    }
}
