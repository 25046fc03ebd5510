using System;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace PELNEVAN
{
	public class Tests
	{
		[Fact]
		public void InitProxyWaitsForTheConfiguredServiceThenKeepsAProxyThatCarriesADataSet()
		{
			var init = Task.Run(Communications.InitProxy);
			Assert.False(init.Wait(2000));
			var stub = Process.Start("mono", new[] { AppContext.BaseDirectory + "../../../../../../stubs/bin/Debug/net48/NCLogic.exe", ConfigurationManager.AppSettings["NCTCPLogicURIBase"] });
			try
			{
				Assert.True(init.Wait(60000));
				Assert.Same(Communications.NCIndex, Communications.NCIndex);
				var ds = new DataSet();
				var dt = ds.Tables.Add("Values");
				dt.Columns.Add("Name");
				dt.Columns.Add("Value");
				dt.Rows.Add("alpha", "1");
				dt.Rows.Add("beta", "2");
				Assert.Equal(StatUtil.DataSet2htmlTable(ds), StatUtil.DataSet2htmlTable(Communications.NCIndex.GetServiceData(ds)));
			}
			finally
			{
				stub.Kill();
			}
		}

		[Fact]
		public void DataSet2htmlTableLeavesOutTopAndClassesRowsByIndex()
		{
			var ds = new DataSet();
			var dt = ds.Tables.Add();
			dt.Columns.Add("Name");
			dt.Columns.Add("Value");
			dt.Rows.Add("Top", "0");
			dt.Rows.Add("alpha", "1");
			dt.Rows.Add("beta", "2");
			Assert.Equal("<table style='width:100%;'><tr><th>Name</th><th>Value</th></tr><tr class='odd'><td>alpha</td><td>1</td></tr><tr class='even'><td>beta</td><td>2</td></tr></table>", StatUtil.DataSet2htmlTable(ds));
		}

		[Fact]
		public void ErrorDatasetHasARowForEachInnerExceptionOutermostFirst()
		{
			var errors = StatUtil.ErrorDataset(new Exception("outer", new Exception("middle", new Exception("inner")))).Tables["errors"];
			Assert.Equal(new object[] { "outer", "middle", "inner" }, errors.Rows.Cast<DataRow>().Select(r => r["error"]));
		}

		[Fact]
		public void OKDatasetHoldsOK()
		{
			Assert.Equal(new object[] { "OK", "OK" }, StatUtil.OKDataset().Tables["Result"].Rows.Cast<DataRow>().Single().ItemArray);
		}

		[Fact]
		public void HandleExceptionNeverThrows()
		{
			StatUtil.HandleException(new Exception("lost"));
		}
	}
}
