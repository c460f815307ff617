// Replacement for the old Windows Azure storage client library: table and queue listing, with only
// the members this project calls. The work is handed on to WindowsAzure.Storage 9.3.3; each listing
// walks all segments.
using System.Collections.Generic;

namespace Microsoft.WindowsAzure.StorageClient
{
    public class CloudTableClient
    {
        private Storage.Table.CloudTableClient _client = null;

        internal CloudTableClient(Storage.Table.CloudTableClient client)
        {
            _client = client;
        }

        /// <summary>
        /// The names of all tables of the account.
        /// </summary>
        public IEnumerable<string> ListTables()
        {
            List<string> tables = new List<string>();
            Storage.Table.TableContinuationToken token = null;

            do
            {
                Storage.Table.TableResultSegment segment = StorageException.Call(() => _client.ListTablesSegmented(token));
                foreach (Storage.Table.CloudTable table in segment.Results)
                    tables.Add(table.Name);
                token = segment.ContinuationToken;
            }
            while (token != null);

            return tables;
        }
    }

    public class CloudQueueClient
    {
        private Storage.Queue.CloudQueueClient _client = null;

        internal CloudQueueClient(Storage.Queue.CloudQueueClient client)
        {
            _client = client;
        }

        public IEnumerable<CloudQueue> ListQueues()
        {
            List<CloudQueue> queues = new List<CloudQueue>();
            Storage.Queue.QueueContinuationToken token = null;

            do
            {
                Storage.Queue.QueueResultSegment segment = StorageException.Call(() => _client.ListQueuesSegmented(token));
                foreach (Storage.Queue.CloudQueue queue in segment.Results)
                    queues.Add(new CloudQueue(queue.Name));
                token = segment.ContinuationToken;
            }
            while (token != null);

            return queues;
        }
    }

    public class CloudQueue
    {
        public string Name { get; private set; }

        internal CloudQueue(string name)
        {
            Name = name;
        }
    }
}
