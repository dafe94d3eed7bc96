/*
 * Walks a page's form control tree and gives every list item that has no title a title equal to
 * its visible text, so each item shows a tooltip.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public class ToolTipHelper
{
    /// <summary>
    /// Generageta 'title' = Text dor any list controls on page
    /// </summary>
    /// <param name="p"></param>
    public static void BindTooltip(Page p)
    {
        // Only controls inside the form are visited, and a page with no form is left alone.
        if (p == null || p.Form == null) return;
        BindTooltip(p.Form.Controls);
    }
    public static void BindTooltip(ControlCollection cc)
    {
        try
        {
            if (cc == null) return;
            for (int i = 0; i < cc.Count; i++)
            {
                // Each control is handled inside its own try, so an exception on one control is
                // swallowed and the walk goes on with the next.
                try
                {
                    Control c = cc[i];
                    // Containers are searched recursively. Only leaf controls whose type derives
                    // from ListControl get titles.
                    if (c.HasControls())
                    {
                        BindTooltip(c.Controls);
                    }
                    else
                    {
                        if (c.GetType().IsSubclassOf(typeof(ListControl)))
                        {
                            ListControl lc = (ListControl)c;
                            BindTooltip(lc);
                        }
                    }
                }
                catch (Exception ex) { }
            }
        }
        catch (Exception ex) { }
    }

    public static void BindTooltip(ListControl lc)
    {
        for (int i = 0; i < lc.Items.Count; i++)
        {
            if (lc.Items[i].Attributes["title"] == null || lc.Items[i].Attributes["title"].ToString() == "")
            {
                // set title tooltip only when it's not set
                lc.Items[i].Attributes.Add("title", lc.Items[i].Text);
            }
        }
    }

}
