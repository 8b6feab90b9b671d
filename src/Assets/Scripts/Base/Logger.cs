/*
 * Static logging helpers that send all output through one Action, which defaults to Unity's
 * Debug.Log. E writes the message as given. D with an object adds the caller's file, line and
 * method from a stack trace. D with a Func builds the message only when DEBUG is on.
 */
using System;
using System.Diagnostics;
using UnityEngine;

namespace jalriNor.Devs
{

    public class Logger
    {

        /// <summary>
        /// Compile-time switches; while both are true, the early returns in E and D never run.
        /// </summary>
        const bool ERROR = true;
        const bool DEBUG = true;
		
        private static Action<object> logAction = UnityEngine.Debug.Log;

        public static void E(object message)
        {
            if (!ERROR) return;
            logAction(message);
        }

        public static void D(object message)
        {
            if (!DEBUG) return;
            try
            {
                StackTrace st = new StackTrace(true);
                // Frame 0 is D itself, so frame 1 is the method that called D.
                StackFrame sf = st.GetFrame(1);
                string fileName = sf.GetFileName();
                string lineNumber = sf.GetFileLineNumber().ToString();
                string methodName = sf.GetMethod().Name;
				
                string msg = string.Format("{0},\n File:{1}, Line:{2}, Method:{3}", message, fileName, lineNumber, methodName);
                logAction(msg);
            }
            catch (Exception e)
            {
                // If the stack walk or formatting throws, the plain message is still logged,
                // followed by the exception.
                logAction(message);
                logAction(e);
            }
        }

        public static void D(Func<string> func)
        {
            if (!DEBUG) return;
            try
            {
                string message = func();
                logAction(message);
            }
            catch (Exception e)
            {
                // An exception thrown inside func is logged in place of the message.
                logAction(e);
            }
        }
    }

}
