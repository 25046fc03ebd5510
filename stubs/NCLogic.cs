// Stand-in for the NC logic service, which is not part of this project:
// hosts INCIndex over net.tcp at the address given on the command line, and answers with what it is sent.
using System;
using System.Data;
using System.ServiceModel;
using System.Threading;
using System.Xml;

namespace PELNEVAN
{
	public class NCLogic : INCIndex
	{
		public DataSet GetServiceData(DataSet param)
		{
			return param;
		}
		public void DoNothing()
		{
		}
		static void Main(string[] args)
		{
			var binding = new NetTcpBinding();
			binding.Security.Mode = SecurityMode.None;
			binding.MaxReceivedMessageSize = int.MaxValue;
			binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
			var host = new ServiceHost(typeof(NCLogic));
			host.AddServiceEndpoint(typeof(INCIndex), binding, args[0]);
			host.Open();
			Console.WriteLine("NC logic stand-in at " + args[0]);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
