/*
 * Runs the doing action on a BackgroundWorker thread, then runs the done action from
 * RunWorkerCompleted, which is raised on the synchronization context of the thread that called
 * LoadData (normally the UI thread).
 */
using System;
using System.ComponentModel;

namespace Common
{
    public class AsyncLoadData
    {
        private Action _doing;
        private Action _done;

        public void LoadData(Action doing, Action done)
        {
            _doing = doing;
            _done = done;

            BackgroundWorker backWork = new BackgroundWorker();
            backWork.DoWork += backWork_DoWork;
            backWork.RunWorkerCompleted += backWork_RunWorkerCompleted;
            backWork.RunWorkerAsync();
        }

        void backWork_DoWork(object sender, DoWorkEventArgs e)
        {
            _doing();
        }

        void backWork_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This runs even if doing threw, because BackgroundWorker catches the exception into
            // e.Error, which is not read here.
            _done();
        }
    }
}
