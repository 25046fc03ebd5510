/*
 * Declares the service contract the proxy talks to, plus static helpers. The helpers log
 * exceptions, build small result DataSets and render DataSets as HTML tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using System.Text;

namespace PELNEVAN
{
	[ServiceContract]
	public interface INCIndex
	{
		[OperationContract]
		DataSet GetServiceData(DataSet param);
		[OperationContract]
		void DoNothing();
	}
	public static class StatUtil
	{
		public static void HandleException(Exception ex)
		{
			try
			{ 
				// Writes an Information entry to the event log under the Application Error source;
				// any failure while logging is swallowed, so callers such as the retry loop keep
				// running.
				System.Diagnostics.EventLog.WriteEntry("Application Error", "NCError: " + ex.Message + "\r\n" + ex.StackTrace, System.Diagnostics.EventLogEntryType.Information);
			}
			catch (Exception) { }
		}


		public static string DataTable2htmlTable(DataTable dt)
		{
			var sb = new StringBuilder();
			sb.Append("<table style='width:100%;'>");

			sb.Append("<tr>");
			for (int c = 0; c < dt.Columns.Count; c++)
			{
				sb.Append("<th>");
				sb.Append(System.Net.WebUtility.HtmlEncode(dt.Columns[c].ColumnName));
				sb.Append("</th>");
			}
			sb.Append("</tr>");

			for (int r = 0; r < dt.Rows.Count; r++)
			{
				// Rows whose first column is named Name and holds Top are left out, but the
				// even/odd class still counts them; for example, skipping row 1 gives rows 0 and 2
				// both the even class.
				if (dt.Columns[0].ColumnName == "Name" && dt.Rows[r][0].ToString() == "Top")
					continue;
				string cn = r % 2 == 0 ? "even" : "odd";
				sb.Append("<tr class='"+cn+"'>");
				for (int c = 0; c < dt.Columns.Count; c++)
				{
					sb.Append("<td>");
					sb.Append(System.Net.WebUtility.HtmlEncode(dt.Rows[r][c].ToString()));
					sb.Append("</td>");
				}
				sb.Append("</tr>");
			}
			sb.Append("</table>");
			return sb.ToString();

		}
		public static DataSet ErrorDataset(Exception ex)
		{
			var result = new DataSet();
			var err = new DataTable("errors");
			result.Tables.Add(err);
			err.Columns.Add("error");
			err.Columns.Add("Call Stack");
			err.Rows.Add(ex.Message, ex.StackTrace);
			// Adds one row per exception in the inner chain, outermost first; an exception with
			// one inner exception gives two rows.
			while (ex.InnerException != null)
			{
				ex = ex.InnerException;
				err.Rows.Add(ex.Message, ex.StackTrace);
			}
			return result;
		}
		public static DataSet OKDataset()
		{
			var result = new DataSet();
			var dt = new DataTable();
			dt.Columns.Add("name");
			dt.Columns.Add("value");
			dt.TableName = "Result";
			dt.Rows.Add("OK", "OK");
			result.Tables.Add(dt);
			return result;
		}

		public static string DataSet2htmlTable(DataSet ds)
		{
			var sb = new StringBuilder();
			// Each table becomes its own HTML table, appended in collection order.
			foreach (DataTable dt in ds.Tables)
			{
				sb.Append(StatUtil.DataTable2htmlTable(dt));
			}
			return sb.ToString();
		}
	}

}
