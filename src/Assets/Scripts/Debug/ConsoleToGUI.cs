using UnityEngine;

namespace DebugStuff
{
    ///<summary>Outputs Debug.Log messages to the game screen.</summary>
    public class ConsoleToGUI : MonoBehaviour
    {
        /// <summary>
        /// output and stack keep only the most recent message; the accumulated text lives in the
        /// static myLog.
        /// </summary>
        private string output;
        private string stack;
        /// <summary>
        /// Static, so every ConsoleToGUI instance shows and edits the same log text.
        /// </summary>
        private static string myLog="";

        void OnEnable () {
           Application.logMessageReceived += Log;
          }
   
   void OnDisable () {
           Application.logMessageReceived -= Log;
          }
        /// <summary>
        /// Records the log messages
        /// </summary>
        public void Log(string logString, string stackTrace, LogType type)
        {
            output = logString;
            stack = stackTrace;
            // Newest message goes first, so the latest log is at the top of the box.
            myLog = output + "\n" + myLog;
            // Past 5000 characters, keep only the first 4000. That drops the oldest entries at the
            // tail and leaves 1000 characters before the next trim.
            if (myLog.Length > 5000)
            {
                myLog = myLog.Substring(0, 4000);
            }
        }

        void OnGUI()
        {
            //Prints the log messages at specificed location on the screen.
            //It's done by accessing screen width and height.
            
            myLog = GUI.TextArea(new Rect(Screen.width*0.6f, Screen.height*0.2f, Screen.width*0.4f-10, Screen.height*0.8f-10), myLog);
        }
    }
}
