/*
 * Tests Communications and StatUtil. The proxy test starts InitProxy while no service listens and
 * expects it still blocked after two seconds. It then launches the NCLogic stub under mono at the
 * configured NCTCPLogicURIBase address, expects InitProxy to finish within a minute, and kills the
 * stub in finally. The other tests pin StatUtil's HTML output, its error and OK datasets, and
 * HandleException.
 */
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
		public void InitProxyWaitsForTheConfiguredServiceThenKeepsAProxyThatCarriesADeepDataSet()
		{
			var init = Task.Run(Communications.InitProxy);
			// InitProxy must still be waiting, since nothing listens yet.
			Assert.False(init.Wait(2000));
			var stub = Process.Start("mono", new[] { AppContext.BaseDirectory + "../../../../../../stubs/bin/Debug/net48/NCLogic.exe", ConfigurationManager.AppSettings["NCTCPLogicURIBase"] });
			try
			{
				Assert.True(init.Wait(60000));
				// NCIndex must return the same proxy on each read.
				Assert.Same(Communications.NCIndex, Communications.NCIndex);
				var ds = new DataSet();
				var tree = ds.Tables.Add("Tree");
				tree.Columns.Add("Id");
				tree.Columns.Add("Parent");
				// Each row r names row r-1 as its parent, so the nested relation builds a chain
				// 200 levels deep.
				ds.Relations.Add("Tree", tree.Columns["Id"], tree.Columns["Parent"], false).Nested = true;
				for (var r = 0; r < 200; r++)
					tree.Rows.Add(r, r - 1);
				var dt = ds.Tables.Add("Values");
				dt.Columns.Add("Name");
				dt.Columns.Add("Value");
				dt.Rows.Add("alpha", "1");
				dt.Rows.Add("beta", "2");
				// The stub echoes its input, so the round trip must render to the same HTML.
				Assert.Equal(StatUtil.DataSet2htmlTable(ds), StatUtil.DataSet2htmlTable(Communications.NCIndex.GetServiceData(ds)));
			}
			finally
			{
				stub.Kill();
			}
		}

		[Fact]
		public void DataSet2htmlTableLeavesOutTopClassesRowsByIndexAndEncodesValues()
		{
			var ds = new DataSet();
			var dt = ds.Tables.Add();
			dt.Columns.Add("Name");
			dt.Columns.Add("Value");
			dt.Rows.Add("Top", "0");
			dt.Rows.Add("alpha", "1");
			dt.Rows.Add("beta", "2");
			dt.Rows.Add("gamma", "1 < 2 & 3");
			// The Top row is dropped, rows alternate odd and even starting from the first kept
			// row, and < and & are escaped.
			Assert.Equal("<table style='width:100%;'><tr><th>Name</th><th>Value</th></tr><tr class='odd'><td>alpha</td><td>1</td></tr><tr class='even'><td>beta</td><td>2</td></tr><tr class='odd'><td>gamma</td><td>1 &lt; 2 &amp; 3</td></tr></table>", StatUtil.DataSet2htmlTable(ds));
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
