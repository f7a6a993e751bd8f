using System;
using NoahServerLib;
using NoahMQ;
using NoahDataObjects;
using NoahDataInterfaces;
using NOAHErrorLib;
using LogProcLib;
using ProgrammingCommonLib;
using log4net;

namespace NoahServerCore
{
    /// <summary>
    /// Noah Server Manager communication interface base class.
    /// Every NOAH manager that is derived from this base will have an interface available for NOAH clients to communicate with
    /// </summary>
    public class ManagerIF : MarshalByRefObject, ICallerInfo, IDisposable
    {
        /// <summary>
        /// The NOAH client (which is a NOAH server object) which allows communication with the NOAH client, e.g.
        /// logging into NOAH 
        /// </summary>
        protected INoahClient noahClient;
        private bool disposed;

        /// <summary>
        /// Constructor
        /// </summary>
        public ManagerIF(){}

        /// <summary>
        /// Dispose method for this object.
        /// </summary>
        public void Dispose(){
            InternalDispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Internal dispose method
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void InternalDispose(bool disposing){
            if (disposing && !disposed)
                noahClient = null;
            disposed = true;
        }

        /// <summary>
        /// Constructor that registers the noah client
        /// </summary>
        /// <param name="noahClient"></param>
        public ManagerIF(INoahClient noahClient){ this.noahClient = noahClient; }

        #region ICallerInfo Members

        /// <summary>
        /// Gets the name of the NOAH client that started this object
        /// </summary>
        public string Name { get{ return noahClient.Name; } }

        /// <summary>
        /// Gets the IP address of the NOAH client that started this object
        /// </summary>
        public string IPAddress { get{ return noahClient.IPAddress; } }
        
        /// <summary>
        /// Gets the pid of the NOAH client that started this object
        /// </summary>
        public int ClientPid { get{ return noahClient.ClientPid; } }

        /// <summary>
        /// Gets the connection GUID of the client that started this object
        /// </summary>
        public Guid ConnectionGUID { get{ return noahClient.ConnectionGUID; } }

        /// <summary>
        /// Gets the NOAH version running on the NOAH client
        /// </summary>
        public string ClientVersion { get{ return noahClient.ClientVersion; } }
        #endregion

        /// <summary>
        /// Intialize lifetime service. This is overridden so that we control objecttime to live values
        /// </summary>
        /// <returns></returns>
        public override Object InitializeLifetimeService(){ return null; }
    }
}
