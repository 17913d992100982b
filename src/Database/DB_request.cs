/*
 * Holds one logged request: its ids, user IP, start and end times, flags and completion counters.
 * Two constructors differ only in whether an end time is supplied.
 */
using System;

namespace MoonlitDLL.Database
{
    public class DB_request
    {
        public int requestID; public int initialRequestID; public int userID; public int serverID; public DateTime startTime; public DateTime endTime;
        public bool executable; public int completed; public int success; public string userIP = ""; public bool debugMode = true;
        public DB_request(int requestID_, int initialRequestID_, int userID_, int serverID_, DateTime startTime_, DateTime endTime_,
            string userIP_, bool executable_, bool debugMode_, int completed_, int success_)
        {
            requestID = requestID_; initialRequestID = initialRequestID_; userID = userID_; serverID = serverID_; startTime = startTime_; endTime = endTime_;
            userIP = userIP_; executable = executable_; debugMode = debugMode_; completed = completed_; success = success_;
        }
        /// <summary>
        /// Without an end time, endTime keeps its default of DateTime.MinValue, which can mark a
        /// request that has not finished yet. The field initialisers for userIP and debugMode are
        /// overwritten by both constructors, so every value comes from the caller.
        /// </summary>
        public DB_request(int requestID_, int initialRequestID_, int userID_, int serverID_, DateTime startTime_, string userIP_, bool executable_, bool debugMode_, int completed_, int success_)
        {
            requestID = requestID_; initialRequestID = initialRequestID_; userID = userID_; serverID = serverID_; startTime = startTime_;
            userIP = userIP_; executable = executable_; debugMode = debugMode_; completed = completed_; success = success_;
        }
    }
}
