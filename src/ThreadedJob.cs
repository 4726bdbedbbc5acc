/*
 * Start runs Run on a background thread. Run calls the subclass's ThreadFunction, logs any
 * exception, and then marks the job done, so IsDone turns true after a failure as well.
 */
using System;
using System.Threading;

namespace Norvatec.Custom.Threads
{
    // A job whose ThreadFunction runs on its own thread; the main thread polls IsDone or Update().
    public abstract class ThreadedJob
    {
        /// <summary>
        /// volatile, so the main thread sees the worker's write without locking.
        /// </summary>
        private volatile bool isDone;
        private Thread thread;

        public bool IsDone { get { return isDone; } }

        public void Start()
        {
            isDone = false;
            thread = new Thread(Run);
            // A background thread does not keep the process alive on exit.
            thread.IsBackground = true;
            thread.Start();
        }

        public bool Update()
        {
            return isDone;
        }

        protected abstract void ThreadFunction();

        private void Run()
        {
            try
            {
                ThreadFunction();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
            }
            isDone = true;
        }
    }
}
