using ValnoVio.View.Modal;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ValnoVio.View.Modal
{
    /// <summary>
    /// WaitModal
    /// </summary>
    public partial class WaitModal : Window
    {
        /// <summary>
        /// Keyed by job delegate, so queuing an equal delegate twice throws; each value is the
        /// title shown while that job runs.
        /// </summary>
        Dictionary<Func<Task>, string> Tasks = new Dictionary<Func<Task>, string>();

        /// <summary>
        /// WaitModal class
        /// </summary>
        public WaitModal()
        {
            InitializeComponent();
        }

        /// <summary>
        /// New Task method, task define as function to call and title (text showing progress)
        /// </summary>
        /// <param name="task"></param>
        /// <param name="title"></param>
        public void NewTask(Func<Task> task, string title)
        {
            Tasks.Add(task, title);
        }

        /// <summary>
        /// Start method, hide owner window and cycle tasks
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public async Task Start(Window parent)
        {
            Owner = parent;
            // A null parent is allowed; then nothing is hidden or restored.
            if (Owner != null)
            {
                Owner.Hide();
            }
            this.Show();
            // Each job is awaited before the next starts, so jobs never overlap. If one throws,
            // later jobs are skipped, the owner is shown again, this dialog closes and the
            // exception goes on to the caller.
            try
            {
                foreach (KeyValuePair<Func<Task>, string> task in Tasks)
                {
                    ChangeTitle(task.Value);
                    await task.Key();
                }
            }
            finally
            {
                if (Owner != null)
                {
                    Owner.Show();
                }
                this.Close();
            }
        }

        /// <summary>
        /// change Title method, change status bar
        /// </summary>
        /// <param name="title"></param>
        public void ChangeTitle(string title)
        {
            LblTitle.Text = title;
        }

        /// <summary>
        /// change Progress method, change progress text
        /// </summary>
        /// <param name="text"></param>
        public void ChangeProgress(string text)
        {
            LblProgress.Text = text;

        }
    }
}
