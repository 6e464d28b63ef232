using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Core;

namespace App.Hosting
{
    /// <summary>
    /// The clients created for a set of discovered devices.
    /// </summary>
    public class ComponentHost<T> : IEnumerable<T> where T : DeviceClient
    {
        private static readonly List<ComponentHost<T>> registered = new List<ComponentHost<T>>();
        private readonly List<T> clients = new List<T>();
        private ConnectionSettings settings = new ConnectionSettings();

        /// <summary>
        /// One client on the port of each device the settings discover, in the settings' group.
        /// </summary>
        public static ComponentHost<T> Create(IContainer container, ConnectionSettings settings)
        {
            ComponentHost<T> host = new ComponentHost<T>();
            host.settings = settings;
            foreach (DeviceInfo device in DeviceInfo.Discover(settings))
            {
                T client = (T)Activator.CreateInstance(typeof(T), container, device.GetPortName(), settings.GetBaudRate());
                client.SetActiveGroup(settings.GetGroup());
                host.Add(client);
            }
            return host;
        }

        public void Add(T item) => clients.Add(item);

        /// <summary>
        /// Applies the settings' auto-connect to every client.
        /// </summary>
        public void Initialize() => clients.ForEach(c => c.SetAutoReconnect(settings.GetAutoConnect()));

        public void StartAll() => clients.ForEach(c => c.Start());

        /// <summary>
        /// Keeps the host in the list of registered hosts.
        /// </summary>
        public void Register() => registered.Add(this);

        public IEnumerator<T> GetEnumerator() => clients.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
