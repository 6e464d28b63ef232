/*
 * Gathers the workers for the stored port names and switches them on or off as a batch. Load opens
 * each port, turns off its default group, keeps the worker if that works and closes the port
 * again. StartAll and StopAll open a port only when it is not connected, set its state, then close
 * it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using App.Balance;
using App.Diagnostics;
using App.Hosting;
using App.Ports;

namespace Core
{
    public class WorkerCollection : Collection<Worker>
    {
        public WorkerCollection()
        : base()
        {
        }
        public void StartAll() => ApplyToAll(true);
        public void StopAll() => ApplyToAll(false);
        private void ApplyToAll(bool active)
        {
            // Errors are gathered so one failing worker does not stop the rest; all are thrown
            // together after the loop.
            var errors = new ConcurrentQueue<Exception>();
            foreach (var worker in this)
            {
                try
                {
                    try
                    {
                        // Runs Open only when the check fails, before switching the state.
                        if (!worker.IsConnected()) worker.Open();
                        worker.SetActive(active);
                    }
                    catch (Exception ex)
                    {
                        errors.Enqueue(ex);
                    }
                }
                finally
                {
                    // Each worker is closed even when Open or SetActive throws.
                    worker.Close();
                }
            }
            if (0 < errors.Count) throw new AggregateException(errors);
        }
        public static WorkerCollection Load()
        {
            var workers = new WorkerCollection();
            List<string> names = DeviceRegistry.StoredPortNames(Worker.ConfigDirectory);
            foreach (var name in names)
            {
                var worker = new Worker(name, 1000000U);
                try
                {
                    try
                    {
                        worker.Open();
                        worker.SetGroupActive(Group.DefaultGroup(), false);
                        // Added only when opening and disabling the default group succeed;
                        // otherwise the error is logged, the port is skipped, and Load itself does
                        // not throw.
                        workers.Add(worker);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex);
                    }
                }
                finally
                {
                    worker?.Close();
                }
            }
            return workers;
        }
    }
}
