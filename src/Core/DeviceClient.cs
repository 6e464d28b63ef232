using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using App;
using App.Balance;
using App.Diagnostics;
using App.Hosting;
using Configuration;

namespace Core
{
    /// <summary>
    /// An object of this class has all neccessary functions to control a connected device.
    /// All communication is routed through the connection object.
    /// </summary>
    [ToolboxItem(false)]
    [DebuggerDisplay("{PortName} connected : {IsConnected}")]
    public class DeviceClient : Component
    {
        // properties per class

        /// <summary>
        /// Default value for new connections.
        /// </summary>
        public const uint NoDelay = 0;

        /// <summary>
        /// Mask of the upper bits.
        /// </summary>
        public const uint HighBitsMask = 0xFFFFFF00;

        /// <summary>
        /// Value to indicate all flags are set.
        /// </summary>
        public const uint AllBitsMask = 0xFFFFFFFF;

        /// <summary>
        /// Reference to the connection object. Everything else is routed through it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly App.Hosting.DeviceInfo connection;

        /// <summary>
        /// Default value for the timeout parameter of several functions
        /// </summary>
        public const uint DefaultTimeout = 1000;

        /// <summary>
        /// Default value for the busy flag
        /// </summary>
        public const bool RecoverOnError = false;

        /// <summary>
        /// The session object of the device.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DeviceSession session;

        /// <summary>
        /// An object collecting the configuration entries of the device.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly TagBrowser tagBrowser;

        /// <summary>
        /// An object collecting device info.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly global::DeviceInfo deviceInfo;

        /// <summary>
        /// An object collecting the data blocks.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DataBlockSet dataBlocks;

        /// <summary>
        /// An object collecting the memory map.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly MemoryMap memoryMap;

        /// <summary>
        /// An object collecting the device items.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ItemCatalog items;

        /// <summary>
        /// An object collecting transport values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Transport transport;

        /// <summary>
        /// An object collecting counter values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly CounterSet counters;

        /// <summary>
        /// An object collecting the commands.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly CommandSet commands;

        // constructors, destructors


        /// <summary>
        /// Creates the member objects.
        /// </summary>
        public DeviceClient()
        {
            // All member objects receive this client before any connection exists, so they must
            // not use the connection during construction.
            session = this as DeviceSession ?? new DeviceSession(this);
            tagBrowser = new TagBrowser(this);
            deviceInfo = new global::DeviceInfo(this);
            dataBlocks = new DataBlockSet(this);
            memoryMap = new MemoryMap(this);
            items = new ItemCatalog(this);
            transport = new Transport(this);
            counters = new CounterSet(this);
            commands = new CommandSet(this);
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container"></param>
        public DeviceClient(System.ComponentModel.IContainer container) : this()
        {
            // A null container is allowed and leaves the component unowned, which the port
            // constructor relies on by passing null.
            if (container == null) return;

            container.Add(this);
        }

        /// <summary>
        /// Convenience constructor to directly define the connection.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="portname"></param>
        /// <param name="baudrate"></param>
        public DeviceClient(System.ComponentModel.IContainer container, string portname, uint baudrate = NoDelay) : this(container)
        {
            // The baud rate default reuses NoDelay, which is 0, so omitting it hands 0 to
            // FromPort.
            connection = App.Hosting.DeviceInfo.FromPort(portname, baudrate);
        }

        /// <summary>
        /// Convenience constructor to directly define the connection.
        /// </summary>
        /// <param name="portname"></param>
        /// <param name="baudrate"></param>
        public DeviceClient(string portname, uint baudrate = NoDelay) : this(null)
        {
            connection = App.Hosting.DeviceInfo.FromPort(portname, baudrate);
        }

        /// <summary>
        /// Convenience constructor to directly define the connection.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="connection"></param>
        public DeviceClient(System.ComponentModel.IContainer container, App.Hosting.DeviceInfo connection) : this(container)
        {
            // An externally supplied connection marks this client as stopping, so Prepare and
            // Shutdown never open or close it; its owner keeps control of its lifetime.
            SetStopping(true);
            this.connection = connection;
        }

        /// <summary>
        /// Dispose is overwritten to close the connection class.
        /// </summary>
        /// <param name="disposing"></param>
        private bool disposed = false;
        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls close the connection at most once.
            if (disposed) return;
            disposed = true;

            if (disposing)
            {
                // Shutdown runs only on explicit disposal; the finalizer path leaves the
                // connection untouched.
                Shutdown();
            }
        }

        // public properties


        /// <summary>
        /// Returns the supported feature names.
        /// </summary>
        public static IReadOnlyCollection<string> GetSupportedFeatures()
        {
            return supportedFeatures;
        }

        /// <summary>
        /// Returns the header size.
        /// </summary>
        public static int GetHeaderSize()
        {
            return 32;
        }

        /// <summary>
        /// Returns the payload limit.
        /// </summary>
        public static int GetPayloadLimit()
        {
            return 256;
        }
        // event functions

        protected virtual void OnAfterStart() { }
        /// <summary>
        /// These hooks are empty by default; subclasses override them, and OnBeforeStop exceptions
        /// are logged by Shutdown rather than thrown.
        /// </summary>
        protected virtual void OnBeforeStop() { }
        protected virtual void OnPause() { }
        protected virtual void OnCleanup() { }

        // functions

        /// <summary>
        /// Send a new message to the connected device.
        /// Repeat on fail up to n times.
        /// </summary>
        /// <param name="output"></param>
        /// <param name="input"></param>
        /// <param name="n"></param>
        public void SendWithRetry(Message output, out Message input, int n = 1)
        {
            // Each pass makes one exchange attempt; n counts the total attempts, so n = 3 means up
            // to three exchanges and n of 0 or less still makes exactly one attempt before the
            // exception is rethrown.
            while (true)
            {
                try
                {
                    // A message without a group takes the active group at send time, so a later
                    // SetActiveGroup affects retries of messages built earlier; a message with its
                    // own group keeps it.
                    if (Group.None() == output.GetGroup()) output.SetGroup(GetActiveGroup());

                    GetConnection().Exchange(output, out input);
                }

                catch (Exception)
                {
                    // Every exception counts as a failed attempt, including ones raised by the
                    // message itself, and only the last one reaches the caller.
                    n--;
                    if (0 < n) continue;
                    else throw;
                }

                // Reached only after a successful exchange, which ends the retry loop with input
                // set.
                break;
            }
        }

        /// <summary>
        /// Send a new message to the device.
        /// </summary>
        /// <param name="output"></param>
        /// <param name="input"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public bool TrySendWithRetry(Message output, out Message input, int n = 1)
        {
            // The out parameter must be assigned before the try, so a failed send returns false
            // with input left null.
            input = null;

            try
            {
                this.SendWithRetry(output, out input, n);
                return true;
            }
            catch
            {
                // All failures collapse into false; callers that need the cause should use
                // SendWithRetry instead.
                return false;
            }
        }

        /// <summary>
        /// Same as above, returning the answer.
        /// </summary>
        /// <param name="output"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public Message Exchange(Message output, int n = 1)
        {
            this.SendWithRetry(output, out Message input, n);
            return input;
        }

        /// <summary>
        /// Accept a string to send to the device and return the answer.
        /// </summary>
        /// <param name="output"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public Message ExchangeByName(string output, int n = 1)
        {
            Message noutput = new Message(output);
            this.SendWithRetry(noutput, out Message inp, n);
            return inp;
        }

        /// <summary>
        /// Same again, but using a command defined by a string and a value.
        /// </summary>
        /// <param name="scpi"></param>
        /// <param name="v"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public Message ExchangeInGroup(Group group, string v, int n = 1)
        {
            Message nq = new Message(group, v);
            this.SendWithRetry(nq, out Message reply, n);
            return reply;
        }

        public Message ExchangeNamed(string scpi, string v, int n = 1)
        {
            Message nq = new Message(scpi, v);
            this.SendWithRetry(nq, out Message reply, n);
            return reply;
        }

        public Message ExchangeNamedInGroup(Group group, string key, string v, int n = 1)
        {
            Message nq = new Message(group, key, v);
            this.SendWithRetry(nq, out Message reply, n);
            return reply;
        }

        public Message ExchangeFlag(string scpi, bool v, int n = 1)
        {
            Message nq = new Message(scpi, v);
            this.SendWithRetry(nq, out Message reply, n);
            return reply;
        }

        public Message ExchangeFlagInGroup(Group group, string key, bool v, int n = 1)
        {
            Message nq = new Message(group, key, v);
            this.SendWithRetry(nq, out Message reply, n);
            return reply;
        }

        public Message ExchangeLong(string scpi, long v, int n = 1)
        {
            Message nq = new Message(scpi, v);
            this.SendWithRetry(nq, out Message reply, n);
            return reply;
        }

        public Message ExchangeLongInGroup(Group group, string key, long v, int n = 1)
        {
            Message nq = new Message(group, key, v);
            this.SendWithRetry(nq, out Message reply, n);
            return reply;
        }

        public Message ExchangeDouble(string scpi, double v, int n = 1)
        {
            Message nq = new Message(scpi, v);
            this.SendWithRetry(nq, out Message reply, n);
            return reply;
        }

        public Message ExchangeDoubleInGroup(Group group, string key, double v, int n = 1)
        {
            Message nq = new Message(group, key, v);
            this.SendWithRetry(nq, out Message reply, n);
            return reply;
        }

        public Message ExchangeValues(string scpi, List<string> v, int n = 1)
        {
            Message nq = new Message(scpi);
            nq.SetValues((IReadOnlyList<string>)v);
            this.SendWithRetry(nq, out Message reply, n);
            return reply;
        }

        public Message ExchangeValues(string scpi, List<bool> v, int n = 1)
        {
            Message nq = new Message(scpi);
            nq.SetValues(v);
            this.SendWithRetry(nq, out Message reply, n);
            return reply;
        }

        public Message ExchangeValues(string scpi, List<long> v, int n = 1)
        {
            Message nq = new Message(scpi);
            nq.SetValues(v);
            this.SendWithRetry(nq, out Message reply, n);
            return reply;
        }

        public Message ExchangeValues(string scpi, List<double> v, int n = 1)
        {
            Message nq = new Message(scpi);
            nq.SetValues(v);
            this.SendWithRetry(nq, out Message reply, n);
            return reply;
        }


        #region Standard Stuff
        /// <summary>
        /// Returns the port name of the connection.
        /// </summary>
        public string GetPortName() => GetConnection()?.GetPortName() ?? StringTable.CachedText84();

        /// <summary>
        /// Returns the baudrate of the connection.
        /// </summary>
        public uint GetBaudRate() => GetConnection()?.GetBaudRate() ?? 1000000;

        /// <summary>
        /// Returns the ipendpoint of the connected device.
        /// </summary>
        public System.Net.IPEndPoint GetEndPoint() => (GetConnection() as SocketSource)?.GetEndPoint() ?? null;

        /// <summary>
        /// Returns the port of an ip endpoint.
        /// </summary>
        public int GetPort() => GetEndPoint()?.Port ?? 0;

        /// <summary>
        /// Get/Set the default group for communication
        /// </summary>
        public Group GetActiveGroup() => activeGroup;
        /// <summary>
        /// Only messages without a group, and every fire-and-forget Write, pick up this value, so
        /// changing it redirects later traffic.
        /// </summary>
        public void SetActiveGroup(Group value) => activeGroup = value;

        /// <summary>
        /// Returns a reference to the connection object
        /// </summary>
        protected App.Hosting.DeviceInfo GetConnection() => connection;

        /// <summary>
        /// Get the current status of the connection
        /// </summary>
        public Status GetDiagnostics() => GetConnection()?.GetStatus() ?? new Status(StringTable.GetString995());

        /// <summary>
        /// Returns the read timeout property
        /// </summary>
        public uint GetTimeout() => GetConnection()?.GetTimeout() ?? DefaultTimeout;

        /// <summary>
        /// Sets the read timeout
        /// </summary>
        public void SetTimeout(uint timeout)
        {
            // Without a connection the new timeout is dropped, and GetTimeout then reports 1000.
            if (GetConnection() != null) GetConnection().SetTimeout(timeout);
        }

        /// <summary>
        /// Resets the read timeout to the default
        /// </summary>
        public void ResetTimeout() => this.SetTimeout(DefaultTimeout);

        /// <summary>
        /// Flag handed to the connection on preparation
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool busy = RecoverOnError;
        public bool IsBusy() => busy;
        public void SetBusy(bool value) => busy = value;

        /// <summary>
        /// Returns if the connection is alive or not
        /// </summary>
        public bool IsOpen() => GetConnection()?.IsConnected() ?? false;

        /// <summary>
        /// Property for checking connection at startup
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool autoReconnect = true;
        public bool GetAutoReconnect() => autoReconnect;
        public void SetAutoReconnect(bool value) => autoReconnect = value;

        /// <summary>
        /// If true, the connection is not opened or closed by this object
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool stopping = false;
        protected bool IsStopping() => stopping;
        protected void SetStopping(bool value) => stopping = value;

        /// <summary>
        /// Reference to the session object.
        /// </summary>
        public DeviceSession GetSession() => session;

        /// <summary>
        /// Log sink of this client.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly LogSink logSink = new LogSink();
        public LogSink GetLogger() => logSink;

        /// <summary>
        /// Reference to the configuration entries
        /// </summary>
        public TagBrowser GetTagBrowser() => tagBrowser;

        /// <summary>
        /// Reference to the device info
        /// </summary>
        public global::DeviceInfo GetDeviceInfo() => deviceInfo;

        /// <summary>
        /// Collection of the data blocks
        /// </summary>
        public DataBlockSet GetDataBlocks() => dataBlocks;

        /// <summary>
        /// Reference to the memory map
        /// </summary>
        public MemoryMap GetMemoryMap() => memoryMap;

        /// <summary>
        /// Reference to the item catalog.
        /// </summary>
        public ItemCatalog GetItems() => items;

        /// <summary>
        /// Reference to the transport object.
        /// </summary>
        public Transport GetTransport() => transport;

        /// <summary>
        /// Reference to the counters.
        /// </summary>
        public CounterSet GetCounters() => counters;

        /// <summary>
        /// Reference to the commands.
        /// </summary>
        public CommandSet GetCommands() => commands;

        /// <summary>
        /// Prepares the connection; with an external connection it only checks that it is connected.
        /// </summary>
        public void Prepare()
        {
            // With an external connection nothing is reopened; it must already be connected,
            // otherwise preparation fails.
            if (IsStopping())
            {
                if (!GetConnection().IsConnected()) throw new NullReferenceException(StringTable.GetString996());
            }
            else
            {
                // Closing first makes Prepare restart an already open link from a known state; the
                // busy flag is applied only after Open so the new link carries it.
                GetConnection().Close();
                GetConnection().Open();
                GetConnection().SetBusy(IsBusy());
            }
        }

        /// <summary>
        /// Prepares the connection and reads from the remote end
        /// to determine if we really talk to a device.
        /// </summary>
        public virtual void Start()
        {
            Prepare();
            // Reading the name once proves a device answers before OnAfterStart runs; a failure
            // here leaves the hook uncalled.
            GetSession().ReadName(1);
            OnAfterStart();
        }

        /// <summary>
        /// Starts the client again; subclasses add their defaults.
        /// </summary>
        public virtual void ResetToDefaults() => Start();

        /// <summary>
        /// Try to open the connection. Returns false on fail.
        /// </summary>
        /// <returns></returns>
        public bool TryStart()
        {
            try
            {
                this.Start();
                return true;
            }

            catch
            {
                // A failed start is always followed by Shutdown, so a half-opened owned connection
                // is closed again.
                Shutdown();
                return false;
            }
        }

        /// <summary>
        /// Returns a flag if the link is alive.
        /// </summary>
        /// <returns></returns>
        public bool IsLinkAlive()
        {
            // Only a DeviceRegistry connection can report liveness; any other connection type, or
            // none, gives false.
            return (GetConnection() is DeviceRegistry) && (GetConnection() as DeviceRegistry).IsAlive();
        }

        /// <summary>
        /// Closes the connection and catches all open error.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                // Each step has its own try so a failing hook never prevents the close, and
                // neither failure reaches the caller.
                OnBeforeStop();
            }
            catch (Exception ex) { Logger.LogException(ex); }

            try
            {
                // An external connection stays open here, matching Prepare, which never opens it.
                if (!IsStopping()) GetConnection().Close();
            }
            catch (Exception ex) { Logger.LogException(ex); }
        }

        /// <summary>
        /// Default group for outgoing messages
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Group activeGroup = Group.Default();

        #endregion

        private static string[] supportedFeatures
            = new[] {
            StringTable.GetString997(),
            StringTable.GetString852(),
            StringTable.GetString998(),
            StringTable.GetString999()
            } ;

        public static string GetResetCommand() => StringTable.GetString989();
        public static string GetResumeCommand() => StringTable.GetString990() ;

        /// <summary>
        /// Returns true if the text is the reset or the resume command.
        /// </summary>
        /// <param name="command"></param>
        public static bool IsControlCommand(string command) => ((command == GetResetCommand()) || (command == GetResumeCommand()));

        /// <summary>
        /// Waits until the device is set in a specified state.
        /// </summary>
        /// <param name="requestedState"></param>
        /// <param name="retrylimit"></param>
        private void WaitForState(string requestedState, int retrylimit = 10)
        {
            // The limit must be between 1 and 1000, checked before anything is sent so a bad value
            // leaves the device untouched.
            if ((1 > retrylimit) || (1000 < retrylimit)) throw new Exception(StringTable.GetString991());

            // The request is sent with a single attempt; a send failure propagates without any
            // waiting.
            this.ExchangeNamed(StringTable.GetString992(), requestedState, 1);

            // try up to retrylimit times, once per second
            for (int y = retrylimit; (0 < y--);)
            {
                // Sleeping before each check gives the device time to change state; with the
                // default of 10 the wait lasts about 10 seconds before giving up.
                Thread.Sleep(1000);
                // A read failure during the change counts as not yet reached; the loop keeps
                // polling instead of aborting.
                try { GetSession().ReadName(1); } catch { };
                if (GetSession().GetState() == requestedState) return;
            }

            // at this point throw an exception
            throw new Exception(StringTable.GetString993() + requestedState + StringTable.GetString994());
        }

        /// <summary>
        /// Shorthand for completion.
        /// </summary>
        /// <param name="retrylimit"></param>
        public void WaitUntilResumed(int retrylimit = 10) => this.WaitForState(GetResumeCommand(), retrylimit);
        /// <summary>
        /// Reset waits only one poll by default, about one second, unlike the ten used for resume.
        /// </summary>
        public void WaitUntilReset(int retrylimit = 1) => this.WaitForState(GetResetCommand(), retrylimit);

        /// <summary>
        /// Building the text queries the device for name and serial, so it needs a working
        /// connection.
        /// </summary>
        public override string ToString() => GetSession().ReadName() + StringTable.GetString927() + GetSession().ReadSerial() + StringTable.PortPrefix() + GetPortName() + StringTable.PortSuffix();

        /// <summary>
        /// Creates a hosted client for the given group and starts it.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        public static ComponentHost<DeviceClient> CreateWithGroup(IContainer container, Group group)
        {
            ConnectionSettings settings = new ConnectionSettings();
            // The hosted client is configured with auto-connect and then started, so creation
            // fails or blocks on a device that does not answer.
            settings.SetBaudRate(1000000u);
            settings.SetGroup(group);
            settings.SetFlags(GroupFlags.All);
            settings.SetAutoConnect(true);

            ComponentHost<DeviceClient> host = ComponentHost<DeviceClient>.Create(container, settings);
            host.Initialize();
            host.StartAll();
            return host;
        }

        public static ComponentHost<DeviceClient> Create(IContainer container) => CreateWithGroup(container, Group.Local());

        /// <summary>
        /// Flushes the connection.
        /// </summary>
        public void Flush()
        {
            GetConnection().Flush();
        }

        #region Fire And Forget Send Commands

        /// <summary>
        /// Send a single message to the device without waiting for an answer.
        /// </summary>
        /// <param name="output"></param>
        public void Write(Message output)
        {
            // Unlike SendWithRetry, Write always overwrites the message group with the active
            // group, even when one was already set.
            output.SetGroup(GetActiveGroup());
            GetConnection().Send(output);
        }

        /// <summary>
        /// Overloaded version to use a string directly.
        /// </summary>
        /// <param name="output"></param>
        public void WriteByName(string output)
        {
            this.Write(new Message(output));
        }

        /// <summary>
        /// Overloaded version to use a string + scalar stub directly.
        /// </summary>
        /// <param name="output"></param>
        public void WriteValue(string process, string value)
        {
            this.Write(new Message(process, value));
        }

        #endregion


        /// <summary>
        /// Returns the last message of the connection
        /// </summary>
        public Message GetLastMessage() => GetConnection().GetLastMessage() ;
    }
}
