/*
 * Writes single application settings back through the ItemEditor base, keyed by property name.
 * Each Save method puts a name in _ItemID and a value in _PropertyValue and then calls the
 * inherited Update. SetUpdateParameters turns those two fields into @PropertyName and
 * @PropertyValue, plus two output parameters.
 */
using System;
using System.Collections.Generic;
using System.Web;
using SelraLin;
using System.Data;

namespace TorveLia
{
	public class IqsProperty : ItemEditor
	{
		protected override string MySourceName
		{
			get { return "IqsProperties"; }
		}

		// ID parameter name for stored procedure for IqsProperties
		protected override string MyIDParameter
		{
			get { return "@PropertyName"; }
		}

		private string _PropertyValue;
		public string PropertyValue { set { _PropertyValue = value; } }

		protected override List<SelraLin.Parameter> SetUpdateParameters()
		{
			List<SelraLin.Parameter> parameters = new List<SelraLin.Parameter>();
			parameters.Add(SetParam("@PropertyName", DbType.String, ParameterDirection.Input, _ItemID));
			parameters.Add(SetParam("@PropertyValue", DbType.String, ParameterDirection.Input, _PropertyValue));
			parameters.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
			parameters.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

			return parameters;
		}

		/// <summary>
		/// Leaves _ItemID as it is, so the setting written is whichever name the object already
		/// holds; after SaveFitnessOverride, for example, it would write to FitnessOverride again.
		/// </summary>
		public void SavePropertyValue(string propertyValue)
		{
			PropertyValue = propertyValue;
			Update();
		}

		/// <summary>
		/// Fills only the PropertyValue column; the row's other columns are not touched here.
		/// </summary>
		public override void FillRow(DataRow row)
		{
			row["PropertyValue"] = _PropertyValue;
		}

		public void SaveQualWarningPeriod(string pval)
		{
			_ItemID = "QualExpWarningMM";
			_PropertyValue = pval;

			Update();
		}
		public void SaveFitnessCertPeriod(string pval)
		{
			_ItemID = "FitCertMM";
			_PropertyValue = pval;

			Update();
		}


		public void SaveFitnessWarningPeriod(string pval)
		{
			_ItemID = "FitExpWarningMM";
			_PropertyValue = pval;

			Update();
		}

		public void SaveTaskBookDurationPeriod(string pval)
		{
			_ItemID = "TBDurationMM";
			_PropertyValue = pval;

			Update();
		}


		public void SaveTaskBookWarningPeriod(string pval)
		{
			_ItemID = "TBExpWarningMM";
			_PropertyValue = pval;

			Update();
		}




		public void SaveRTWarningPeriod(string pval)
		{
			_ItemID = "RTExpWarningMM";
			_PropertyValue = pval;

			Update();
		}

        public void SaveAnnualRTWarningPeriod(string pval) {
            _ItemID = "AnnualRTExpWarningMM";
            _PropertyValue = pval;

            Update();
        }


		public void SaveFitnessOverride(string pval)
		{
			_ItemID = "FitnessOverride";
			_PropertyValue = pval;

			Update();
		}
        public void SavePasswordDuration(string pval) {
            _ItemID = "PasswordDuration";
            _PropertyValue = pval;

            Update();
        }
	}
}
