/*
 * Holds a group's ID, name and chosen job IDs for the "QLAGroup" source, and turns them into
 * stored-procedure parameters for the ItemEditor base, packing the job list into one XML string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LORNEVO;
using SelraLin;

namespace TorveLia
{
	public class QLAGroup : ItemEditor
	{
		private string _GroupID;
		private string _GroupName;
		private List<string> _SelectedJobs = new List<string>();

		protected override string MySourceName
		{
			get { return "QLAGroup"; }
		}

		protected override string MyIDParameter
		{
			get { return "@QLAGroupID"; }
		}

		public string GroupID
		{
			get
			{
				return _GroupID;
			}
			set
			{
				_GroupID = value;
			}
		}

		/// <summary>
		/// Write-only: the name is read back only through SetUpdateParameters and FillRow.
		/// </summary>
		public string GroupName
		{
			set
			{
				_GroupName = value;
			}
		}

		/// <summary>
		/// Replacing the list here replaces the whole selection; an empty list still produces an
		/// empty JOBID element.
		/// </summary>
		public List<string> SelectedJobs
		{
			set
			{
				_SelectedJobs = value;
			}
		}

		protected override List<Parameter> SetUpdateParameters()
		{
			ArrayList al = new ArrayList();
			foreach (string jobID in _SelectedJobs)
			{
				al.Add(jobID);
			}

			// The IDs are copied into an ArrayList for ReportData.BuildXMLforList, and the result
			// is wrapped in a JOBID root so the whole list travels in one string parameter.
			string jobIDs = "<JOBID>" + ReportData.BuildXMLforList(al, "JobID") + "</JOBID>";

			List<Parameter> parms = new List<Parameter>();
			parms.Add(SetParam("@QLAGroupID", System.Data.DbType.Int32, ParameterDirection.Input, _ItemID));
			parms.Add(SetParam("@QLAGroupName", System.Data.DbType.String, ParameterDirection.Input, _GroupName));
			parms.Add(SetParam("@ptxtXMLIn", System.Data.DbType.String, ParameterDirection.Input, jobIDs));
			parms.Add(SetParam("@RetValue", System.Data.DbType.Int32, ParameterDirection.Output, "0"));
			parms.Add(SetParam("@RetMessage", System.Data.DbType.String, ParameterDirection.Output, "", 100));

			return parms;
		}

		/// <summary>
		/// Only ID and name go into the row; the selected jobs are not written.
		/// </summary>
		public override void FillRow(DataRow row)
		{
			row["GroupID"] = _GroupID;
			row["GroupName"] = _GroupName;
		}

	}
}
