using System;
using System.Threading;
using System.Xml;
using EasyAzure.Core;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// WATrackingStateForm - waits for an asynchronous management operation to finish
    /// </summary>
    public class WATrackingStateForm : LoadingState
    {
        #region Private fields
        /// <summary>
        /// Request ID of the operation being tracked
        /// </summary>
        private string _trackingRequestID = null;
        #endregion

        #region Public calls
        /// <summary>
        /// WATrackingStateForm constructor
        /// </summary>
        public WATrackingStateForm(string RequestID)
            : base("Please wait", "Tracking Windows Azure Operation", "Please wait while Windows Azure is completing the requested operation.")
        {
            _trackingRequestID = RequestID;
            this.WorkerHandler += new EventHandler(TrackOperation);
        }

        /// <summary>
        /// Shows the wait window until the operation leaves InProgress; a Failed operation throws
        /// WAException with the service's error code and message.
        /// </summary>
        public void ShowAndWait()
        {
            StartWorker();
        }
        #endregion

        #region Events
        /// <summary>
        /// Polls the operation status every 2.5 seconds on the worker thread
        /// </summary>
        private void TrackOperation(object sender, EventArgs e)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            XmlNamespaceManager ns = null;

            while (true)
            {
                string requestID = null;
                xDoc.LoadXml(Global.ServiceContext.TrackingStateService.GetOperationStatus(_trackingRequestID, out requestID));
                ns = new XmlNamespaceManager(xDoc.NameTable);
                ns.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

                if (xDoc.DocumentElement.SelectSingleNode("//s:Operation/s:Status", ns).InnerText != "InProgress")
                    break;
                Thread.Sleep(2500);
            }

            if (xDoc.DocumentElement.SelectSingleNode("//s:Operation/s:Status", ns).InnerText == "Failed")
                throw new WAException(0,
                    xDoc.DocumentElement.SelectSingleNode("//s:Operation/s:Error/s:Code", ns).InnerText,
                    xDoc.DocumentElement.SelectSingleNode("//s:Operation/s:Error/s:Message", ns).InnerText);
        }
        #endregion
    }
}
