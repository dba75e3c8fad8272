/*
 * Copies the host, port, access token and each participant's id and peer id out of a found-match
 * message at construction, then serves them through getters.
 */
using System.Collections.Generic;
using GameSparks.Api.Messages;

namespace Snake
{
    /// <summary>
    /// Where and how to join the real-time session of a found match, and which peer id each
    /// participant has in it.
    /// </summary>
    public class RTSessionInfo2
    {
        private string hostURL;
        private int portID;
        private string accessToken;
        private List<RTPlayer2> playerList = new List<RTPlayer2>();

        public RTSessionInfo2(MatchFoundMessage _message)
        {
            hostURL = _message.Host;
            // Port and each participant's PeerId are read through Value, so the message must carry
            // them.
            portID = _message.Port.Value;
            accessToken = _message.AccessToken;
            foreach (MatchFoundMessage._Participant p in _message.Participants)
            {
                playerList.Add(new RTPlayer2(p.Id, p.PeerId.Value));
            }
        }

        public string GetHostURL() { return hostURL; }
        public int GetPortID() { return portID; }
        public string GetAccessToken() { return accessToken; }
        /// <summary>
        /// Returns the list itself, not a copy.
        /// </summary>
        public List<RTPlayer2> GetPlayerList() { return playerList; }

        public class RTPlayer2
        {
            public string id;
            public int peerId;

            public RTPlayer2(string id, int peerId)
            {
                this.id = id;
                this.peerId = peerId;
            }
        }
    }
}
