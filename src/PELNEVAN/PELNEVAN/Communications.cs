/*
 * Builds and holds a shared client proxy for the INCIndex service over net.tcp. The endpoint
 * address comes from the NCTCPLogicURIBase app setting. The NCIndex getter returns the stored
 * proxy, or builds a new channel if none is stored. InitProxy clears the stored proxy, tests a new
 * channel with a call, and stores it once a call on it succeeds.
 */
using System;
using System.Data;
using System.ServiceModel;
using System.Configuration;
using System.Threading;
using System.Xml;

namespace PELNEVAN
{
	public class Communications
	{
		public static INCIndex NCIndex
		{
			get
			{
				if (_NCIndex != null)
					return _NCIndex;
				else
				{
					// The getter does not store what it builds, so each call while no proxy is
					// stored creates a new factory and channel; a channel is only kept once it is
					// assigned back through the setter.
					var binding = new NetTcpBinding();
					binding.Security.Mode = SecurityMode.None;
					binding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.None;
					// One-day timeouts and maximal size and reader quotas let long calls and large
					// DataSets through.
					binding.ReceiveTimeout = new TimeSpan(1, 0, 0, 0);
					binding.SendTimeout = new TimeSpan(1, 0, 0, 0);
					binding.ReliableSession.InactivityTimeout = new TimeSpan(1, 0, 0, 0);
					binding.MaxReceivedMessageSize = int.MaxValue;
					XmlDictionaryReaderQuotas xmlDicReaderQuotas = new XmlDictionaryReaderQuotas();
					xmlDicReaderQuotas.MaxStringContentLength = int.MaxValue;
					xmlDicReaderQuotas.MaxDepth = int.MaxValue;
					xmlDicReaderQuotas.MaxBytesPerRead = int.MaxValue;
					xmlDicReaderQuotas.MaxNameTableCharCount = int.MaxValue;
					xmlDicReaderQuotas.MaxArrayLength = int.MaxValue;
					binding.ReaderQuotas = xmlDicReaderQuotas;

					ChannelFactory<INCIndex> channelFactory = new ChannelFactory<INCIndex>(binding, new EndpointAddress(ConfigurationManager.AppSettings["NCTCPLogicURIBase"]));

					return channelFactory.CreateChannel();
				}

			}
			set
			{
				_NCIndex = value;
			}
		}
		public static void InitProxy()
		{
			bool doRetry = false;
			// If another thread already holds the lock, the method returns at once and leaves the
			// stored proxy unchanged.
			if ( Monitor.TryEnter(syncRoot))
			   try
			   {
				   _NCIndex = null;
				   var proxy = NCIndex;
				   proxy.DoNothing();
				   NCIndex = proxy;
			   }
			   catch (Exception ex )
			   {
				   StatUtil.HandleException(ex);
				   doRetry = true;
			   }
			   finally
			   {
				   Monitor.Exit(syncRoot);
			   }

			// Runs outside the lock and retries once a second, with no limit, until GetServiceData
			// succeeds.
			while (doRetry)
				try
				{
					var proxy = NCIndex;
					proxy.GetServiceData(new DataSet());
					NCIndex = proxy;
					doRetry = false;
				}
				catch (Exception ex)
				{
					StatUtil.HandleException(ex);
					Thread.Sleep(1000);
				}
		}
		private static INCIndex _NCIndex = null;
		public static Object syncRoot = new Object();

	}
}
