/*
 * Holds the calling UI code on a modal dialog until a BackgroundWorker has run the subscribed
 * work, then surfaces that work's exception on the caller's thread. StartWorker calls ShowDialog,
 * and the form's Shown event starts the worker. DoWork raises WorkerHandler on a pool thread.
 * RunWorkerCompleted, back on the UI thread, stores any error in _workerError and closes the form.
 * ShowDialog then returns and StartWorker throws the stored error.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LazybonesCloudConsole
{
    /// <summary>
    /// LoadingState - shows a wait window while WorkerHandler runs in the background
    /// </summary>
    public class LoadingState : Form
    {
        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelCaption;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.ComponentModel.BackgroundWorker bwWorker;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelCaption = new System.Windows.Forms.Label();
            this.labelMessage = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.bwWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // labelCaption
            // 
            this.labelCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCaption.Location = new System.Drawing.Point(20, 15);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(380, 18);
            this.labelCaption.TabIndex = 0;
            this.labelCaption.Text = "Loading";
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new System.Drawing.Point(20, 40);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(380, 32);
            this.labelMessage.TabIndex = 1;
            this.labelMessage.Text = "Please wait while system is loading data from Windows Azure.";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(20, 80);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(380, 23);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 2;
            // 
            // bwWorker
            // 
            this.bwWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwWorker_DoWork);
            this.bwWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwWorker_RunWorkerCompleted);
            // 
            // LoadingState
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 120);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.labelCaption);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "LoadingState";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Please wait";
            this.Shown += new System.EventHandler(this.LoadingState_Shown);
            this.ResumeLayout(false);
        }
        #endregion

        #region Private fields
        /// <summary>
        /// The handler's exception, thrown again on the caller's thread by StartWorker
        /// </summary>
        private Exception _workerError = null;
        #endregion

        #region Public calls
        /// <summary>
        /// The work to run; StartWorker returns after it has finished
        /// </summary>
        public event EventHandler WorkerHandler;

        public LoadingState()
        {
            InitializeComponent();
        }

        public LoadingState(string Title, string Caption, string Message)
            : this()
        {
            this.Text = Title;
            this.labelCaption.Text = Caption;
            this.labelMessage.Text = Message;
        }

        /// <summary>
        /// Shows the wait window until WorkerHandler has run, then rethrows what it threw.
        /// </summary>
        public void StartWorker()
        {
            this.ShowDialog();
            if (_workerError != null)
                throw _workerError;
        }
        #endregion

        #region Events
        private void LoadingState_Shown(object sender, EventArgs e)
        {
            // Starting here rather than before ShowDialog means the form is already open when the
            // completion handler calls Close, so Close cannot run before the dialog exists.
            bwWorker.RunWorkerAsync();
        }

        private void bwWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on a pool thread, so handlers must not touch controls; with no subscriber
            // the worker finishes at once and the dialog closes immediately.
            if (WorkerHandler != null)
                WorkerHandler(this, EventArgs.Empty);
        }

        private void bwWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker catches an exception thrown in DoWork and hands it over as e.Error,
            // which is null when the work succeeded.
            _workerError = e.Error;
            Close();
        }
        #endregion
    }
}
