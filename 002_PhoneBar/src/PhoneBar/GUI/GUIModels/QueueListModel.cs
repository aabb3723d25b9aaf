/*
 * Holds the inbound voice queues shown in the queue list, sorted by name and filtered by the name
 * in QueueFilter. LoadQueues fetches the user's queues into MyQueues, then requests the RPC queue
 * list, whose callback rebuilds QueuesAvailable. UpdateCounterQueue later refreshes counters on
 * those entries by id. Call and transfer requests from each queue entry become a dial string that
 * is re-raised through OnExecuteCall or OnTransferCall.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using PhoneBar.Model;
using PhoneBar.MotionAPI.Request;
using PhoneBar.MotionAPI.Response;
using System.Windows;
using System.Linq;
using Newtonsoft.Json;

namespace PhoneBar.GUI.GUIModels
{
    public class QueueListModel : BaseViewModel
    {

        /// <summary>
        /// Prefix joined to a queue name to build the dial or transfer target.
        /// </summary>
        public const string EXTENSION_NAME = "xcallyQueueExtension";
        private ObservableCollection<QueueModel> _queuesAvailable = new ObservableCollection<QueueModel>();

        /// <summary>
        /// WPF returns the same default view for the same collection, so the name sort added in the
        /// constructor still applies when the filter is set later.
        /// </summary>
        private CollectionView _sortView = null;
        public event EventHandler<string> OnExecuteCall;

        protected void RaiseOnExecuteCall(string numberOrNameToDial)
        {
            if (OnExecuteCall != null)
                OnExecuteCall(this, numberOrNameToDial);
        }

        public event EventHandler<string> OnTransferCall;

        protected void RaiseOnTransferCall(string numberOrNameToTransfer)
        {
            if (OnTransferCall != null)
                OnTransferCall(this, numberOrNameToTransfer);
        }

        public QueueStatusFilterModel QueueFilter { get; set; }
        public ObservableCollection<QueueModel> QueuesAvailable { get => _queuesAvailable; set => _queuesAvailable = value; }

        public List<Queue> MyQueues { get; private set; }

        public QueueListModel()
        {

            QueueFilter = new QueueStatusFilterModel();
            QueueFilter.OnExecuteFilter += QueueFilter_OnExecuteFilter;
            _sortView = (CollectionView)CollectionViewSource.GetDefaultView(QueuesAvailable);
            _sortView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

        }

        private void QueueFilter_OnExecuteFilter(object sender, QueueStatusFilterModel e)
        {
            App.Logger.Debug("START");
            _sortView = (CollectionView)CollectionViewSource.GetDefaultView(QueuesAvailable);
            // Case-insensitive substring match on Name. An empty filter name matches every queue,
            // which is how a reset shows the whole list again.
            _sortView.Filter = item => {
                QueueModel queue = item as QueueModel;
                return queue.Name.ToLower().Contains(e.Name.ToLower());
            };

        }


        private void OnGetRPCQueuesResponse(List<Queue> queues)
        {
            // Runs on the UI dispatcher because QueuesAvailable is bound to the view and is
            // cleared and refilled here.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Each response rebuilds the list from scratch. Only INBOUND queues are kept, and
                // each new entry has its call and transfer events wired to this model.
                QueuesAvailable.Clear();
                foreach (var queueInfo in queues)
                {
                    if (queueInfo.EQueueType == QueueTypeEnum.INBOUND)
                    {
                        var queueModel = (QueueModel)queueInfo;
                        queueModel.OnExecuteCall += OnDoCallInternal;
                        queueModel.OnTransferCall += OnDoTransferCall;
                        QueuesAvailable.Add(queueModel);
                    }
                }
            });
        }

        private void OnDoTransferCall(object sender, QueueModel e)
        {
            // For a queue named "sales", the target is "xcallyQueueExtensionsales".
            string numberOrNameToTransfer = EXTENSION_NAME + e.Name;
            RaiseOnTransferCall(numberOrNameToTransfer);
        }

        private void OnDoCallInternal(object sender, QueueModel e)
        {
            string numberOrNameToDial = EXTENSION_NAME + e.Name;

            RaiseOnExecuteCall(numberOrNameToDial);
        }

        public async void LoadQueues()
        {
            GetUserQueuesResponse queuesResponse = await App.WebApi.GetUserQueues(new GetUserQueuesRequest() { Channel = "voice" });

            // Keeps only inbound queues, matching what QueuesAvailable shows.
            MyQueues = queuesResponse.rows.Where(i => i.EQueueType == QueueTypeEnum.INBOUND).ToList();
            App.Logger.Debug(string.Format("queues:{0}", JsonConvert.SerializeObject(queuesResponse)));
            // The displayed list is filled later by OnGetRPCQueuesResponse, not from the response
            // above.
            App.WebApi.GetRPCQueues(OnGetRPCQueuesResponse);
        }

        internal void UpdateCounterQueue(Queue queue)
        {
            // Matches by id. Counters for an id not in the displayed list, including any that
            // arrive before the list is filled, are dropped.
            var foundQueue = QueuesAvailable.FirstOrDefault(q => q.Id == queue.id);
            if (foundQueue != null)
            {
                foundQueue.Waiting = queue.waiting;
                foundQueue.Talking = queue.talking;
                foundQueue.Total = queue.total;
                foundQueue.Answered = queue.answered;
                foundQueue.SumDuration = queue.sumDuration;
                foundQueue.SumHoldTime = queue.sumHoldTime;
                foundQueue.SumBillable = queue.sumBillable;
                foundQueue.Unmanaged = queue.unmanaged;
            }
        }
    }
}
