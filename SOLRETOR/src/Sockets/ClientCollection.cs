/*
 * Keeps the server's connected clients in a list. Outside code can count, index and enumerate it,
 * but only ServerSocket can change it, through the internal Add and Remove.
 */
using System.Collections;
using System.Collections.Generic;

namespace SOLRETOR.Sockets
{
    /// <summary>
    /// İstemci koleksiyounu.
    /// </summary>
    public class ClientCollection : IReadOnlyCollection<Client>
    {
        private List<Client> _list;


        /// <summary>
        /// ClientCollection'a ait eleman sayısı.
        /// </summary>
        public int Count { get { return _list.Count; } }


        /// <summary>
        /// İstemci koleksiyonunun bir örneği oluşturur.
        /// </summary>
        public ClientCollection()
        {
            _list = new List<Client>();
        }


        internal void Add(Client client)
        {
            _list.Add(client);
        }
        internal bool Remove(Client client)
        {
            // Returns false when the client is not in the list, so closing a client a second time
            // does not throw.
            return _list.Remove(client);
        }



        #region IEnumerable Members

        public IEnumerator<Client> GetEnumerator()
        {
            return _list.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }


        #endregion

        /// <summary>
        /// Indexes follow insertion order. Removing a client shifts every later client down by one.
        /// </summary>
        public Client this[int index] { get { return _list[index]; } }
    }
}
