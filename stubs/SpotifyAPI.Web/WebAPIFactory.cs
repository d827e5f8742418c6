// Stand-in for the SpotifyAPI.Web client library (SpotifyAPI.Web.Auth): the sign-in.
// There is no browser login here: GetWebApi answers at once (a completed task) with the stand-in
// account's SpotifyWebAPI and a token valid for an hour.
using System;
using System.Threading.Tasks;
using SpotifyAPI.Web.Enums;
using SpotifyAPI.Web.Models;

namespace SpotifyAPI.Web.Auth
{
    public class WebAPIFactory
    {
        /// <summary>
        /// All arguments are ignored here, while the library's factory uses them to sign in.
        /// </summary>
        public WebAPIFactory(string redirectUrl, int listeningPort, string clientId, Scope scope)
        {
        }

        public Task<SpotifyWebAPI> GetWebApi()
        {
            SpotifyWebAPI spotify = new SpotifyWebAPI(Environment.UserName);
            spotify.Token = new Token { CreateDate = DateTime.Now, ExpiresIn = 3600 };
            return Task.FromResult(spotify);
        }
    }
}
