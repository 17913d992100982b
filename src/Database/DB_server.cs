/*
 * Holds one server entry: its id, name, online value, request id, address and port. The single
 * constructor always replaces the "" and -1 initial values with its six arguments.
 */
namespace MoonlitDLL.Database
{
    public class DB_server
    {
        public int serverID;
        public string servername = "";
        public int online;
        public int requestID;

        public string serverIP = "";
        public int serverPort = -1;

        public DB_server(int serverID_, string servername_, int online_, int requestID_, string serverIP_, int serverPort_)
        {
            this.serverID = serverID_;
            this.servername = servername_;
            this.online = online_;
            this.requestID = requestID_;
            this.serverIP = serverIP_;
            this.serverPort = serverPort_;
        }
    }

}
