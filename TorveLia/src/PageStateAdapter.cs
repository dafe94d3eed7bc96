/*
 * Chooses where each page keeps its view state, based on a PageViewStateStorageAttribute found on
 * the page class or on its base classes.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.Adapters;

public class PageStateAdapter : PageAdapter
{
    public override PageStatePersister GetStatePersister()
    {
        // A page without the attribute is treated as Default, which maps to session storage. Only
        // InPage keeps the state in a hidden field on the page.
        var attribute = (PageViewStateStorageAttribute)Attribute.GetCustomAttribute(Page.GetType(), typeof(PageViewStateStorageAttribute), true) ?? new PageViewStateStorageAttribute(StateStorageTypes.Default);
        switch (attribute.StorageType)
        {
            case StateStorageTypes.Session:
                return new SessionPageStatePersister(Page);
            case StateStorageTypes.InPage:
                return new HiddenFieldPageStatePersister(Page);
            default:
                return new SessionPageStatePersister(Page);
        }
    }

    public enum StateStorageTypes
    {
        Default,
        Session,
        InPage
    }
    /// <summary>
    /// Inherited is true, so a base page's choice applies to derived pages unless they declare
    /// their own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class PageViewStateStorageAttribute : Attribute
    {
        readonly StateStorageTypes storageType = StateStorageTypes.Default;
        public PageViewStateStorageAttribute(StateStorageTypes stateStorageType)
        {
            storageType = stateStorageType;
        }
        internal StateStorageTypes StorageType
        {
            get { return storageType; }
        }
    }
}
