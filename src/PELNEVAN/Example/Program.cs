/*
 * Sends name=value arguments as a Values table through the proxy InitProxy sets up, and prints the
 * reply as HTML.
 */
using System;
using System.Data;

namespace PELNEVAN
{
	class Program
	{
		static void Main(string[] args)
		{
			Communications.InitProxy();
			var ds = new DataSet();
			var dt = ds.Tables.Add("Values");
			dt.Columns.Add("Name");
			dt.Columns.Add("Value");
			foreach (var arg in args)
				dt.Rows.Add(arg.Split('=', 2));
			Console.WriteLine(StatUtil.DataSet2htmlTable(Communications.NCIndex.GetServiceData(ds)));
		}
	}
}
