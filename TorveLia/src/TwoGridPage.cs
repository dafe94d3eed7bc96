/*
 * Adds a second GridView to OneGridPage whose rows are a detail list for the row selected in the
 * first grid. The detail list comes from a cache keyed by MyListSource2 and the parent key. After
 * each successful insert, update or delete, that cached table is changed in memory and the grid is
 * rebound. Sort column and direction are kept in ViewState across postbacks. Inserts use the
 * footer row and edits use EditIndex. While either grid has an open edit or insert, paging,
 * editing and inserting are routed to HandlePendingOperations.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SelraLin;

namespace TorveLia
{
    public abstract class TwoGridPage : OneGridPage
	{
		protected abstract string MyListSource2 {get;}

		protected abstract ItemEditor MyItemEditor2 {get;}

		protected abstract GridView MyGridView2 {get;}

		protected abstract string MyKeyColumn2 {get;}

		protected abstract string MySortColumn2 {get;}

		protected abstract void SetProperties2(ItemEditor ed, GridViewRow gvr);

		protected virtual LinkButton MyInsertButton2
		{
			get {return null;}
		}

		protected virtual void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
		{
			if (e.Row.RowType == DataControlRowType.Header)
			{
				int sortIndex = GetSortColumnIndex(MyGridView2,SortExpression2);
				if (sortIndex != -1)
					AddSortImage(sortIndex, e.Row, SortDirection2);
			}
		}

		/// <summary>
		/// A data key of "-1" marks a row that is bound but hidden from view.
		/// </summary>
		protected virtual void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			if (e.Row.RowType == DataControlRowType.DataRow)
				if (MyGridView2.DataKeys[e.Row.RowIndex].Value.ToString() == "-1")
					e.Row.Visible = false;
		}

		protected void GridView2_PageIndexChanging(object sender, GridViewPageEventArgs e)
		{
			if (IsPendingOperation())
				HandlePendingOperations();
			else
			{
				MyGridView2.PageIndex = e.NewPageIndex;
				RefreshGrid2();
			}
		}

		protected void GridView2_Sorting(object sender, GridViewSortEventArgs e)
		{
			UpdateSortSettings2(e.SortExpression);
			RefreshGrid2();
		}

		/// <summary>
		/// Clicking the current sort column flips " ASC" and " DESC". Clicking a new column starts
		/// at " ASC". The leading space lets RefreshGrid2 append the direction straight to the
		/// column name, giving "Name DESC".
		/// </summary>
		protected void UpdateSortSettings2(string newExp)
		{
			if (SortExpression2 == newExp)
			{
				if (SortDirection2 == " ASC")
					SortDirection2 = " DESC";
				else
					SortDirection2 = " ASC";
			}
			else
			{
				SortExpression2 = newExp;
				SortDirection2 = " ASC";
			}
		}

		protected string SortExpression2
		{
			get 
			{
				if(this.ViewState["SortExpr2"]==null)
					this.ViewState["SortExpr2"]=MySortColumn2;
				return this.ViewState["SortExpr2"].ToString();
			}
			set
			{
				this.ViewState["SortExpr2"]=value;
			}
		}

		protected string SortDirection2
		{
			get 
			{
				if(this.ViewState["SortDirection2"]==null)
					this.ViewState["SortDirection2"]=" ASC";
				return this.ViewState["SortDirection2"].ToString();
			}
			set
			{
				this.ViewState["SortDirection2"]=value;
			}
		}

		/// <summary>
		/// Clears the second grid's selection before the footer row opens for a new entry.
		/// </summary>
		protected void Insert2_Click(object sender, EventArgs e)
		{
			MyGridView2.SelectedIndex = -1;
			if (IsPendingOperation())
				HandlePendingOperations();
			else
				SetupFooterRow2();
		}

		protected virtual void SetupFooterRow2()
		{
			MyGridView2.ShowFooter = true;
			RefreshGrid2();
		}

		protected void GridView2_RowCancelingInsert(object sender, EventArgs e)
		{
			MyGridView2.ShowFooter = false;
			RefreshGrid2();
		}

		protected virtual void GridView2_RowInserting(object sender, EventArgs e)
		{
			ItemEditor ed = MyItemEditor2;
			GridViewRow gvr = MyGridView2.FooterRow;
			SetProperties2(ed, gvr);
			string msg = InsertRow2(ed);
			if (msg == null)
			{
				MyGridView2.ShowFooter = false;
				RefreshGrid2();
			}
			else
				CreateNotificationAlert(msg);
		}

		/// <summary>
		/// A ReturnCode of -1 means failure and returns the editor's message. Any other code is
		/// used as the new row's key in the cached list, and null signals success.
		/// </summary>
		protected string InsertRow2(ItemEditor ed)
		{
			ed.Insert();
			int ret = ed.ReturnCode;
			string msg = ed.ErrorMessage;
			if (ret != -1)
			{
				DetailListSource list = GetGridListSource2();
				list.InsertDataRow(ret.ToString(), ed);
				return null;
			}
			else
				return msg;
		}

		protected virtual void GridView2_RowEditing(object sender, GridViewEditEventArgs e)
		{
			if (IsPendingOperation())
			{
				HandlePendingOperations();
			}
			else
			{
				MyGridView2.EditIndex = e.NewEditIndex;
				SetupEditRow2();
			}
		}

		protected virtual void SetupEditRow2()
		{
			RefreshGrid2();
		}

		protected void GridView2_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
		{
			MyGridView2.EditIndex = -1;
			RefreshGrid2();
		}

		/// <summary>
		/// ItemID is taken from the row's data key before SetProperties2 reads the edited cells.
		/// </summary>
		protected virtual void GridView2_RowUpdating(object sender, GridViewUpdateEventArgs e)
		{
			ItemEditor ed = MyItemEditor2;
			ed.ItemID = MyGridView2.DataKeys[e.RowIndex].Value.ToString();
			GridViewRow gvr = MyGridView2.Rows[e.RowIndex];
			SetProperties2(ed, gvr);
			string msg = UpdateRow2(ed);
			if (msg == null)
			{
				MyGridView2.EditIndex = -1;
				RefreshGrid2();
			}
			else
				CreateNotificationAlert(msg);
		}

		protected string UpdateRow2(ItemEditor ed)
		{
			ed.Update();
			int ret = ed.ReturnCode;
			string msg = ed.ErrorMessage;
			if (ret != -1)
			{
				DetailListSource list = GetGridListSource2();
				list.UpdateDataTable(ed);
				return null;
			}
			else
				return msg;
		}

		protected virtual void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
		{
			string id = MyGridView2.DataKeys[e.RowIndex].Value.ToString();
			string msg = DeleteRow2(id);
			if (msg != null)
				CreateNotificationAlert(msg);
		}

		/// <summary>
		/// Success here is a ReturnCode of exactly 1. The id passes through int.Parse before it
		/// enters the Select filter, so non-numeric text throws there. If the cached table lacks
		/// the row, nothing is removed but the grid is still refreshed.
		/// </summary>
		protected virtual string DeleteRow2(string strID)
		{
			ItemEditor ed = MyItemEditor2;
			ed.Delete(strID);
			int iRet = ed.ReturnCode;
			string msg = ed.ErrorMessage;
			ed = null;
			if (iRet == 1)
			{
				DetailListSource list = GetGridListSource2();
				string sFind = MyKeyColumn2 + " = " + int.Parse(strID);
				DataTable table = list.GetDataTable();
				DataRow[] selected = table.Select(sFind);
				if (selected != null && selected.Length > 0)
				{
					table.Rows.Remove(selected[0]);
				}
				RefreshGrid2();
				return null;
			}
			else
				return msg;
		}

		/// <summary>
		/// Reports an open edit or insert in either grid, so each grid's handlers also wait for the
		/// other.
		/// </summary>
		protected override bool IsPendingOperation()
		{
			if (MyGridView.EditIndex != -1 || MyGridView.ShowFooter ||
				MyGridView2.EditIndex != -1 || MyGridView2.ShowFooter)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Resets only the second grid; the first grid's state is left as it is.
		/// </summary>
		protected void CancelPendingOperations2()
		{
			MyGridView2.EditIndex = -1;
			MyGridView2.ShowFooter = false;
		}

		protected virtual void RefreshGrid2()
		{
			DetailListSource list = GetGridListSource2();
			DataView view = list.GetGridDataView();
			view.Sort = SortExpression2 + SortDirection2;
			MyGridView2.DataSource = view;
			MyGridView2.DataBind();
		}

		protected virtual DetailListSource GetGridListSource2()
		{
			return GetCacheDetailList(MyListSource2, MyParentKey);
		}

		/// <summary>
		/// Needs a selected row in the first grid, since a SelectedIndex of -1 is not a valid index
		/// into DataKeys.
		/// </summary>
		protected virtual string MyParentKey
		{
			get {return MyGridView.DataKeys[MyGridView.SelectedIndex].Value.ToString();}
		}
	}
}
