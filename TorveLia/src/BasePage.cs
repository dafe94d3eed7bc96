/*
 * Serves as the shared base for the application's web pages. On a first load it checks the user's
 * role and page permission and redirects when needed. It builds lookup lists on demand and keeps
 * them in the application-wide Cache, under keys made from a list name plus its parameters, and it
 * wraps per-user Session values in typed properties. Derived pages supply six organisation filter
 * drop-downs by overriding the MyNWCGFilter and MyOrgFilter properties. Each selection stores its
 * value in Session, loads the next level's cached list, and then either continues down on its own
 * or stops for the user. Messages queued during a request become client script in Page_PreRender,
 * and static helpers build email popups as JSON and send mail on a background task.
 */
using System.Web.Caching;
using System.Web.UI.WebControls;
using System.Xml;
using System.Drawing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Security.Principal;
using Newtonsoft.Json;

namespace TorveLia
{
    /// <summary>
    /// Abstract base for pages. Derived pages get permission redirects, cached lists, Session
    /// accessors, the cascading filter logic and the client message plumbing. To use the filter
    /// cascade they must override the six filter drop-down properties.
    /// </summary>
    public abstract class BasePage : Page 
    {
        /// <summary>
        /// Filter value meaning "no restriction at this level". GetOlaFilteredWorkForceOrgPaths
        /// adds no condition for a level that holds it. SetNextFilter copies it down to each lower
        /// drop-down and locks them.
        /// </summary>
        protected const string WILDCARD = "1";

        /// <summary>
        /// Runs on every request, but the permission redirect only runs on the first, non-postback
        /// load. A postback from an already rendered page is therefore not rechecked here.
        /// </summary>
        protected virtual void Page_Init(object sender, EventArgs e)
		{
			// Binds the page header so that any data-binding expressions in the head, such as in
			// the title, are evaluated before the page renders.
			Page.Header.DataBind();			

			if (Page.IsPostBack == false)
			{
                // A redirect needs both a failed view check and a known role name. A session
                // without RoleName is never redirected here.
                if (!CanView() && SessionRoleName != null)
				{
					// Any role other than QUAL CARD is sent to Default.aspx. The path test
					// compares upper-cased text, so it matches regardless of case, and being on
					// Default.aspx already prevents a redirect loop.
					if (SessionRoleName.ToUpper() != "QUAL CARD"
                        && !Request.Url.LocalPath.ToUpper().Contains("/DEFAULT.ASPX"))
					{
						// With a single argument, Response.Redirect ends the current response, so
						// nothing after this line runs for the request.
						Response.Redirect("~/Default.aspx");
					}
					else if (SessionRoleName.ToUpper() == "QUAL CARD" 
                        && !Request.Url.PathAndQuery.ToUpper().Contains("wfReportsMain.aspx?RFID=2&RC=IQC".ToUpper()))
					{
						// The QUAL CARD role is confined to this one report page. The check looks
						// at the whole path and query, upper-cased, so the same page with a
						// different RFID or RC query value is still redirected.
						Response.Redirect("~/wfr/wfReportsMain.aspx?RFID=2&RC=IQC");
					}
				}
            }
		}

        /// <summary>
        /// After loading completes, copies the page title into the master page's title label, but
        /// only when the page has both a title and a master page.
        /// </summary>
        protected virtual void Page_LoadComplete(Object sender, EventArgs e)
        {
            if (Page.Title != null)
            {
                if (Master != null)
                {
                    Label lblPageTitle = Master.FindControl("lblPageTitle") as Label;
                    // Removes the "TorveLia - " prefix from the title shown in the master page
                    // label, case-sensitively. The master must contain a Label with ID
                    // "lblPageTitle".
                    lblPageTitle.Text = Regex.Replace(Page.Title, "TorveLia - ", "");
                }
            }
        }

        /// <summary>
        /// Returns the list stored in Cache under sName, building it on the first request. Cache is
        /// shared by every session in the application, so one instance serves all users until it is
        /// removed or evicted. The name must match a case label exactly, including letter case.
        /// </summary>
        protected ListSource GetCacheList(string sName)
        {
            // The cast means every entry stored under these names must derive from ListSource.
            ListSource myList = (ListSource)Cache[sName];

            if (myList == null)
            {
                // Each case maps a cache name to the list type it constructs. A name without a
                // case leaves myList null.
                switch (sName)
                {
                    case "Agencies":
                        myList = new Agencies();
                        break;

                    case "CourseTypes":
                        myList = new CourseTypes();
                        break;

                    case "EmploymentStatuses":
                        myList = new EmploymentStatuses();
                        break;

                    case "EvaluationTypes":
                        myList = new EvaluationTypes();
                        break;

                    case "ExperienceTypes":
                        myList = new ExperienceTypes();
                        break;

                    case "FitnessLevels":
                        myList = new FitnessLevels();
                        break;

                    case "FuelTypes":
                        myList = new FuelTypes();
                        break;

                    case "FunctionalAreas":
                        myList = new FunctionalAreas();
                        break;

                    case "HazardTypes":
                        myList = new HazardTypes();
                        break;

                    case "IdentificationTypes":
                        myList = new IdentificationTypes();
                        break;

                    case "JetPorts":
                        myList = new JetPorts();
                        break;

                    case "ManagementLevels":
                        myList = new ManagementLevels();
                        break;

                    case "PrereqTypes":
                        myList = new PrereqTypes();
                        break;

                    case "QualTypes":
                        myList = new QualTypes();
                        break;

                    case "SizeClasses":
                        myList = new SizeClasses();
                        break;

                    case "StandardLevels":
                        myList = new StandardLevels();
                        break;

                    case "TeamsCrews":
                        myList = new TeamsCrews();
                        break;

                    case "Providers":
                        myList = new Providers();
                        break;

                    case "DispatchOrgs":
                        myList = new DispatchOrgs();
                        break;

                    case "HomeUnits":
                        myList = new HomeUnits();
                        break;

                    case "IqsPersons":
                        myList = new IqsPersons();
                        break;

                    case "Issuers":
                        myList = new Issuers();
                        break;

                    case "Certifiers":
                        myList = new Certifiers();
                        break;

                    case "Instructors":
                        myList = new Instructors();
                        break;

                    case "OrgNames":
                        myList = new OrgNames();
                        break;

                    case "OrgFilters":
                        myList = new OrgFilters();
                        break;

                    case "Stations":
                        myList = new Stations();
                        break;

                    case "Jobs":
                        myList = new Jobs();
                        break;

                    case "Incidents":
                        myList = new Incidents();
                        break;

                    case "Courses":
                        myList = new Courses();
                        break;

                    case "TrainingLocations":
                        myList = new TrainingLocations();
                        break;

                    case "ScheduledCourses":
                        // This list is the only one here configured from Session. It reads
                        // ScheduledCourseHideDate when the entry is first built.
                        myList = new ScheduledCourses();
                        ((ScheduledCourses)myList).HideBeforeDate = Session["ScheduledCourseHideDate"].ToString();
                        break;

                    case "RossRequests":
                        myList = new RossRequests();
                        break;

                    case "CourseEquivalencies":
                        myList = new CourseEquivalencies();
                        break;

                    case "AttachmentCategories":
                        myList = new AttachmentCategories();
                        break;

                    case "AttachmentFolders":
                        myList = new AttachmentFolders();
                        break;

                    default:
                        myList = null;
                        break;
                }

                // Stores the new list under the same name it was looked up by, so later calls with
                // that name return this instance without rebuilding it.
                Cache[sName] = myList;
            }

            return myList;
        }

        /// <summary>
        /// Same lazy cache pattern as GetCacheList, for the single notifications object under the
        /// fixed key RossNotifications.
        /// </summary>
        protected RossNotifications GetCacheNotifications()
        {
            RossNotifications lsrn = (RossNotifications)Cache["RossNotifications"];

            if (lsrn == null)
            {
                lsrn = new RossNotifications();
                Cache["RossNotifications"] = lsrn;
            }

            return lsrn;
        }

        /// <summary>
        /// Caches one detail list per name and master key. The key is the two strings joined with
        /// no separator, so "UserOlas" with key "42" is stored as "UserOlas42". GetSessionFilterID
        /// uses this with the user ID to reach the user's default filter values.
        /// </summary>
        protected DetailListSource GetCacheDetailList(string sName, string key)
        {
            DetailListSource myList = (DetailListSource)Cache[sName + key];

            if (myList == null)
            {
                switch (sName)
                {
                    case "UserOlas":
                        myList = new UserOlas();
                        break;

                    case "PersonsDetails":
                        myList = new PersonsDetails();
                        break;

                    case "JobCurrencies":
                        myList = new JobCurrencies();
                        break;

                    case "JobPrereqExperiences":
                        myList = new JobPrereqExperiences();
                        break;

                    case "JobPrereqCourses":
                        myList = new JobPrereqCourses();
                        break;

                    case "ScheduledInstructors":
                        myList = new ScheduledInstructors();
                        break;

                    default:
                        myList = null;
                        break;
                }

                // Passes the master key to the new list before caching it, so each cached instance
                // belongs to exactly one parent record.
                myList.MasterKey = key;
                Cache[sName + key] = myList;
            }

            return myList;
        }

        /// <summary>
        /// Caches one filtered list per name and per combination of the six organisation level IDs.
        /// </summary>
        protected FilteredListSource GetCacheFilteredList(
            string sName,
            string nwcg, string lvl1, string lvl2, string lvl3, string lvl4, string lvl5)
        {
            // Joins the six IDs with dashes, even when they are empty. For example, nwcg "5" and
            // lvl1 "12" with the rest empty gives "5-12----", and MyPersons is then cached as
            // "MyPersons5-12----". The Remove methods below rely on this prefix form.
            string key = nwcg + "-" + lvl1 + "-" + lvl2 + "-" + lvl3 + "-" + lvl4 + "-" + lvl5;
            FilteredListSource myList1 = (FilteredListSource)Cache[sName + key];

            if (myList1 == null)
            {
                switch (sName)
                {
                    case "IqsPersonsUpdates":
                        myList1 = new IqsPersonsUpdates();
                        break;

                    case "MyPersons":
                        myList1 = new MyPersons();
                        break;

                    case "RossPersons":
                        myList1 = new RossPersons();
                        break;

                    case "EligibleTransferPersons":
                        myList1 = new EligibleTransferPersons();
                        break;

                    default:
                        myList1 = null;
                        break;
                }

                // The entry goes into Cache before the filter properties are set. Since the same
                // object is referenced, the cached copy still receives them.
                Cache[sName + key] = myList1;

                myList1.StateNWCGID = nwcg;
                myList1.OrgLevel1ID = lvl1;
                myList1.OrgLevel2ID = lvl2;
                myList1.OrgLevel3ID = lvl3;
                myList1.OrgLevel4ID = lvl4;
                myList1.OrgLevel5ID = lvl5;
            }

            return myList1;
        }

        /// <summary>
        /// Returns the cached filter list for one level of the organisation cascade. The result
        /// depends on the user (id) and on the IDs already chosen at the levels above. Every
        /// OlaFiltersN type is assigned to an OlaFilters0 variable, so all of them derive from
        /// OlaFilters0, and callers cast back to the level type.
        /// </summary>
        protected OlaFilters0 GetCacheOlaFilterList(
            string sName, string id,
            string nwcg, string lvl1, string lvl2, string lvl3, string lvl4, string lvl5)
        {
            // The key starts with the user ID, so two users with identical selections still get
            // separate entries. Every name here starts with "Ola", which is what RemoveOlaLists
            // matches.
            string key = id + "-" + nwcg + "-" + lvl1 + "-" + lvl2 + "-" + lvl3 + "-" + lvl4 + "-" + lvl5;
            OlaFilters0 myList = (OlaFilters0)Cache[sName + key];

            if (myList == null)
            {
                switch (sName)
                {
                    case "OlaFilters0":
                        myList = new OlaFilters0();
                        break;

                    case "OlaFilters1":
                        myList = new OlaFilters1();
                        break;

                    case "OlaFilters2":
                        myList = new OlaFilters2();
                        break;

                    case "OlaFilters3":
                        myList = new OlaFilters3();
                        break;

                    case "OlaFilters4":
                        myList = new OlaFilters4();
                        break;

                    case "OlaFilters5":
                        myList = new OlaFilters5();
                        break;

                    // ** The following are for reports **
                    case "OlaOptions0":
                        // The report names build the same types as the filter names but under
                        // different cache keys. Report lists and page filter lists are therefore
                        // cached and cleared apart.
                        myList = new OlaFilters0();
                        break;

                    case "OlaOptions1":
                        myList = new OlaFilters1();
                        break;

                    case "OlaOptions2":
                        myList = new OlaFilters2();
                        break;

                    case "OlaOptions3":
                        myList = new OlaFilters3();
                        break;

                    case "OlaOptions4":
                        myList = new OlaFilters4();
                        break;

                    case "OlaOptions5":
                        myList = new OlaFilters5();
                        break;
                    // ** End Reporting IDs **

                    default:
                        myList = null;
                        break;
                }

                // The list is given the current role and the shared OrgFilters list. Because the
                // entry is keyed without the role, a role change takes effect only after the Ola
                // entries are removed.
                myList.RoleID = SessionRoleID;
                // Pulls OrgFilters through GetCacheList, which builds and caches that list first
                // if needed.
                myList.OrgFiltersObj = (OrgFilters)GetCacheList("OrgFilters");
                myList.MasterKey = id;
                myList.StateNWCGID = nwcg;
                myList.OrgLevel1ID = lvl1;
                myList.OrgLevel2ID = lvl2;
                myList.OrgLevel3ID = lvl3;
                myList.OrgLevel4ID = lvl4;
                Cache[sName + key] = myList;
            }

            return myList;
        }

        /// <summary>
        /// Returns the sorted jobs view restricted to rows whose LowerLevel column equals 1.
        /// </summary>
        protected DataView GetLowerLevelJobs()
        {
            DataView jobDV = ((Jobs)GetCacheList("Jobs")).SortedDataView();
            // The view comes from the cached Jobs list, so the filter is set on the view returned
            // by SortedDataView, not on the cached list itself.
            jobDV.RowFilter = "LowerLevel = 1";
            return jobDV;
        }

        /// <summary>
        /// Builds a fresh, uncached view of work force organisation paths filtered to the user's
        /// current filter selection. Each level's value comes from GetSessionFilterID, which falls
        /// back to the user's defaults.
        /// </summary>
        protected DataView GetOlaFilteredWorkForceOrgPaths()
        {
            WorkForceOrgPaths wfops = new WorkForceOrgPaths();
            DataView wfopsDV = wfops.GetDataView();
            string sFilterStateNWCGID = GetSessionFilterID("0");
            string sFilterOrgLevel1ID = GetSessionFilterID("1");
            string sFilterOrgLevel2ID = GetSessionFilterID("2");
            string sFilterOrgLevel3ID = GetSessionFilterID("3");
            string sFilterOrgLevel4ID = GetSessionFilterID("4");
            string sFilterOrgLevel5ID = GetSessionFilterID("5");

            string sFilterExpr = "";
            // Each level that is not the wildcard adds an equality condition followed by " AND ".
            // Levels set to the wildcard add nothing.
            if (sFilterStateNWCGID != WILDCARD)
            {
                sFilterExpr = "StateNWCGID = '" + sFilterStateNWCGID + "' AND ";
            }
            if (sFilterOrgLevel1ID != WILDCARD)
            {
                sFilterExpr = sFilterExpr + "OrgLevel1ID = '" + sFilterOrgLevel1ID + "' AND ";
            }
            if (sFilterOrgLevel2ID != WILDCARD)
            {
                sFilterExpr = sFilterExpr + "OrgLevel2ID = '" + sFilterOrgLevel2ID + "' AND ";
            }
            if (sFilterOrgLevel3ID != WILDCARD)
            {
                sFilterExpr = sFilterExpr + "OrgLevel3ID = '" + sFilterOrgLevel3ID + "' AND ";
            }
            if (sFilterOrgLevel4ID != WILDCARD)
            {
                sFilterExpr = sFilterExpr + "OrgLevel4ID = '" + sFilterOrgLevel4ID + "' AND ";
            }
            if (sFilterOrgLevel5ID != WILDCARD)
            {
                sFilterExpr = sFilterExpr + "OrgLevel5ID = '" + sFilterOrgLevel5ID + "' AND ";
            }

            // When every level is the wildcard, the expression stays empty and the view is left
            // unfiltered.
            if (sFilterExpr != "")
            {
                // Strips the trailing " AND ". For example, level 0 "7", level 2 "30" and all
                // other levels wildcard give "StateNWCGID = '7' AND OrgLevel2ID = '30'".
                sFilterExpr = Regex.Replace(sFilterExpr, " AND $", "");
                wfopsDV.RowFilter = sFilterExpr;
            }

            return wfopsDV;
        }

        /// <summary>
        /// Removes every Cache entry. Because Cache is application-wide, this includes entries made
        /// for other users and the stored ResultRetriever objects.
        /// </summary>
        protected void RemoveAllLists()
        {
            foreach (DictionaryEntry de in Cache)
            {
                Cache.Remove(de.Key.ToString());
            }
        }

        /// <summary>
        /// Removes every entry whose key starts with "Ola". This covers both the OlaFilters and
        /// OlaOptions lists for all users, so the next request rebuilds them with current data.
        /// </summary>
        protected void RemoveOlaLists()
        {
            foreach (DictionaryEntry de in Cache)
            {
                // The match is case-sensitive and ordinal-free of any separator, so any other key
                // beginning with "Ola" is removed too.
                if (de.Key.ToString().StartsWith("Ola"))
                {
                    Cache.Remove(de.Key.ToString());
                }
            }
        }

        /// <summary>
        /// Removes the MyPersons entries for every combination of organisation IDs, since each was
        /// cached under "MyPersons" followed by its dash-joined key.
        /// </summary>
        protected void RemoveMyPersonsList()
        {
            foreach (DictionaryEntry de in Cache)
            {
                if (de.Key.ToString().StartsWith("MyPersons"))
                {
                    Cache.Remove(de.Key.ToString());
                }
            }
        }

        /// <summary>
        /// Removes the PersonsDetails entries whose key begins with "PersonsDetails" plus the given
        /// id, forcing them to be rebuilt on next use.
        /// </summary>
        protected void RemovePersonsDetailsList(string id)
        {
            foreach (DictionaryEntry de in Cache)
            {
                if (de.Key.ToString().StartsWith("PersonsDetails" + id))
                {
                    Cache.Remove(de.Key.ToString());
                }
            }
        }

        /// <summary>
        /// Removes only the entry named exactly "Instructors". Unlike the prefix-based removals, it
        /// uses exact matching.
        /// </summary>
        protected void RemoveInstructorCacheList()
        {
            foreach (DictionaryEntry de in Cache)
            {
                if (de.Key.ToString().Equals("Instructors"))
                {
                    Cache.Remove(de.Key.ToString());
                }
            }
        }

        /// <summary>
        /// Removes every RossPersons entry whatever its organisation ID key, using the same prefix
        /// rule as RemoveMyPersonsList.
        /// </summary>
        protected void RemoveRossPersonsList()
        {
            foreach (DictionaryEntry de in Cache)
            {
                if (de.Key.ToString().StartsWith("RossPersons"))
                {
                    Cache.Remove(de.Key.ToString());
                }
            }
        }

        /// <summary>
        /// Creates a retriever for the user and stores it so later requests can pick it up through
        /// GetResultRetriever with the same user name. A later call for the same user replaces the
        /// earlier entry.
        /// </summary>
        protected ResultRetriever NewResultRetriever(string usr, string pswd, PersonsRossData src)
        {
            ResultRetriever result = new ResultRetriever(SessionSystemID, usr, pswd, src);
            // Uses sliding expiration: the entry is dropped after 20 minutes without access, and
            // each access restarts the 20 minutes. NotRemovable stops the Cache from evicting it
            // under memory pressure before then.
            Cache.Insert("ResultRetriever_" + usr, result, null, System.Web.Caching.Cache.NoAbsoluteExpiration, 
                new TimeSpan(0, 20, 0), System.Web.Caching.CacheItemPriority.NotRemovable, null);
            return result;
        }

        /// <summary>
        /// Returns null when no retriever exists for the user or its 20-minute sliding window has
        /// run out.
        /// </summary>
        protected ResultRetriever GetResultRetriever(string usr)
        {
            return (ResultRetriever)Cache["ResultRetriever_" + usr];
        }

        /// <summary>
        /// Reads SystemID from Session. On first use it loads the value from IqsProperties and
        /// stores it for the rest of the session.
        /// </summary>
        protected string SessionSystemID
        {
            get
            {
                if (Session["SystemID"] != null)
                {
                    return Session["SystemID"].ToString();
                }

                IqsProperties IqsProps = new IqsProperties();
                string sysID = IqsProps.SystemID;
                // A null result is not stored, so IqsProperties is asked again on every later
                // access until it yields a value.
                if (sysID != null)
                {
                    Session["SystemID"] = sysID;
                    return sysID;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns "0", never null, when no user is signed in. Callers such as SessionRoleID treat
        /// "0" as "no user".
        /// </summary>
        protected string SessionUserID
        {
            get
            {
                if (Session["UserID"] != null)
                {
                    return Session["UserID"].ToString();
                }
                else
                {
                    // this should never happen
                    return "0";
                }
            }
            set 
            {
                Session["UserID"] = value;
            }
        }

        /// <summary>
        /// Returns an empty string rather than null when the full name is not in Session.
        /// </summary>
        protected string SessionUserFullName
        {
            get
            {
                if (Session["UserFullName"] != null)
                {
                    return Session["UserFullName"].ToString();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                Session["UserFullName"] = value;
            }
        }

        /// <summary>
        /// Reads RoleID from Session. Without it, the getter looks up the user's role when a user
        /// ID is present, or returns "0" otherwise.
        /// </summary>
        protected string SessionRoleID
        {
            get
            {
                if (Session["RoleID"] != null)
                {
                    return Session["RoleID"].ToString();
                }
                else if (SessionUserID != null && SessionUserID != "0")
                {
                    // The looked-up role is not written back to Session. Each access without a
                    // stored RoleID repeats the Users lookup.
                    Users u = new Users();
                    return u.RoleID(SessionUserID.ToString());
                }
                else
                {
                    return "0";
                }
            }
            set
            {
                Session["RoleID"] = value;
            }
        }

        /// <summary>
        /// Returns null when no role name is stored. Page_Init and the permission checks depend on
        /// this null meaning "unknown role".
        /// </summary>
        protected string SessionRoleName
        {
            get
            {
                if (Session["RoleName"] != null)
                {
                    return Session["RoleName"].ToString();
                }
                else
                {
                    return null;
                }
            }
            set
            {
                Session["RoleName"] = value;
            }
        }

        /// <summary>
        /// List of job IDs the user may qualify, used by LoadQLAJobs to trim the job drop-down.
        /// </summary>
        protected List<string> SessionQLAJobs
        {
            get
            {
                if (Session["qlaJobs"] != null)
                {
                    return (List<string>)Session["qlaJobs"];
                }
                else
                {
                    // A new empty list is returned when nothing is stored. Items added to it are
                    // lost unless the list is assigned back through the setter.
                    return new List<string>();
                }
            }
            set
            {
                Session["qlaJobs"] = value;
            }
        }

        /// <summary>
        /// The stored value is unboxed directly, so whatever is placed under "auditor" must be a
        /// bool.
        /// </summary>
        protected bool SessionAuditor
        {
            get
            {
                if (Session["auditor"] != null)
                {
                    return (bool)Session["auditor"];
                }
                else
                {
                    return false;
                }
            }
            set
            {
                Session["auditor"] = value;
            }
        }

        /// <summary>
        /// Returns null when no person ID is stored in Session.
        /// </summary>
        protected string SessionPersonID
        {
            get
            {
                if (Session["PersonID"] != null)
                {
                    return Session["PersonID"].ToString();
                }
                else
                {
                    return null;
                }
            }
            set
            {
                Session["PersonID"] = value;
            }
        }

        /// <summary>
        /// Stored in Session as a string and parsed back on each read. It defaults to 0 (the first
        /// tab) when absent.
        /// </summary>
        protected int SessionLastCertsTab
        {
            get
            {
                if (Session["LastCertsTab"] != null)
                {
                    return int.Parse(Session["LastCertsTab"].ToString());
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                Session["LastCertsTab"] = value.ToString();
            }
        }

        /// <summary>
        /// Returns the filter value for one level ("0" to "5"). It uses the Session value when set.
        /// Otherwise it takes the user's default from the cached UserOlas list and stores it in
        /// Session, so later reads skip the lookup.
        /// </summary>
        protected string GetSessionFilterID(string lvl)
        {
            if (Session["FilterID" + lvl] != null)
            {
                return Session["FilterID" + lvl].ToString();
            }
            else
            {
                // Looks up the UserOlas detail list keyed by the current user ID, which
                // GetCacheDetailList builds and caches on first use.
                UserOlas userOlas = (UserOlas)GetCacheDetailList("UserOlas", SessionUserID);
                string sDefaultField;
                // Level "0" maps to the StateNWCGID column, and any other level to OrgLevelNID.
                // For example, "3" becomes OrgLevel3ID.
                if (lvl == "0")
                {
                    sDefaultField = "StateNWCGID";
                }
                else
                {
                    sDefaultField = "OrgLevel" + lvl + "ID";
                }

                string sFilterID = userOlas.DefaultOrgLevelID(sDefaultField);
                // A null default is neither stored nor replaced, so the caller receives null and
                // the lookup runs again on the next read.
                if (sFilterID != null)
                {
                    Session["FilterID" + lvl] = sFilterID;
                    return sFilterID;
                }
                else
                {
                    // this should never happen
                    return null;
                }
            }
        }

        /// <summary>
        /// Writes the value for one level without validation. The next GetSessionFilterID for that
        /// level returns it instead of the default.
        /// </summary>
        protected void SetSessionFilterID(string lvl, string val)
        {
            Session["FilterID" + lvl] = val;
        }

        /// <summary>
        /// Derived pages that show the filter cascade override this and the five MyOrgFilter
        /// properties to return their drop-downs. The base returns null, so the filter methods
        /// below only work on pages that override them.
        /// </summary>
        protected virtual DropDownList MyNWCGFilter
        {
            get
            {
                return null;
            }
        }

        protected virtual DropDownList MyOrgFilter1
        {
            get
            {
                return null;
            }
        }

        protected virtual DropDownList MyOrgFilter2
        {
            get
            {
                return null;
            }
        }

        protected virtual DropDownList MyOrgFilter3
        {
            get
            {
                return null;
            }
        }

        protected virtual DropDownList MyOrgFilter4
        {
            get
            {
                return null;
            }
        }

        protected virtual DropDownList MyOrgFilter5
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Fills the top-level drop-down from the user's level-0 list, selects the stored or
        /// default value, then runs the cascade through every level using each level's default.
        /// </summary>
        protected void SetupOrgFilters()
        {
            // Level 0 has no parents, so all six organisation IDs are empty strings and the cache
            // key has only the user ID in front of the dashes.
            OlaFilters0 filters0 = (OlaFilters0)GetCacheOlaFilterList(
                "OlaFilters0", SessionUserID, "", "", "", "", "", "");

            DataView orgFilter0DV = filters0.GetDataView();
            MyNWCGFilter.DataSource = orgFilter0DV;
            // Binds the drop-down before any value is selected, because SelectedValue can only
            // pick a value that is already among the bound items.
            MyNWCGFilter.DataBind();
            //temp addition to make sure pages using this function don't crash in the event no ola has been defined
            if (orgFilter0DV.Count > 0)
            {
                // this should always have something in the cache
                string sFilterStateNWCGID = GetSessionFilterID("0");
                if (sFilterStateNWCGID != null)
                {
                    MyNWCGFilter.SelectedValue = sFilterStateNWCGID;
                }
                else
                {
                    // this should never happen
                    MyNWCGFilter.SelectedIndex = 0;
                }

                // Passing "Default" as sender makes SetNextFilter select each lower level's stored
                // or default value. Each level then passes the returned string on, so the whole
                // cascade fills in without user input.
                ddlFilter0_ItemSelected("Default", null);
            }
            else
            {
                // With no level-0 rows, the cascade is skipped and a message is queued for
                // Page_PreRender to show.
                this.CreateNotificationAlert("No OLA has been defined.  Please contact your IQS manager.");
            }
        }

        /// <summary>
        /// Adds full organisation names as hover tooltips just before rendering, reloading the same
        /// cached list that was bound to the drop-down.
        /// </summary>
        protected void ddlNWCGFilter_PreRender(object sender, EventArgs e)
        {
            if (MyNWCGFilter.Items.Count > 0)
            {
                OlaFilters0 filters0 = (OlaFilters0)GetCacheOlaFilterList(
                    "OlaFilters0", SessionUserID, "", "", "", "", "", "");
                DataView filters0DV = filters0.GetDataView();
                AddFilterToolTips(MyNWCGFilter, filters0DV);
            }
        }

        /// <summary>
        /// Runs only when the drop-down is enabled, has items, and its first item is not the blank
        /// placeholder. Otherwise the tooltip rows would be shifted one item from the list rows.
        /// </summary>
        protected void ddlOrgFilter1_PreRender(object sender, EventArgs e)
        {
            if (MyOrgFilter1.Enabled && MyOrgFilter1.Items.Count > 0 
                && MyOrgFilter1.Items[0].Value != "")
            {
                string sFilterStateNWCGID = MyNWCGFilter.SelectedValue;
                // Rebuilds the cache key from the parent's current selection, matching the key
                // used when the list was bound in ddlFilter0_ItemSelected, so the cached list is
                // reused.
                OlaFilters1 filters1 = (OlaFilters1)GetCacheOlaFilterList(
                    "OlaFilters1", SessionUserID, sFilterStateNWCGID, "", "", "", "", "");
                DataView filters1DV = filters1.GetDataView();
                AddFilterToolTips(MyOrgFilter1, filters1DV);
            }
        }

        protected void ddlOrgFilter2_PreRender(object sender, EventArgs e)
        {
            if (MyOrgFilter2.Enabled 
                && MyOrgFilter2.Items.Count > 0 
                && MyOrgFilter2.Items[0].Value != "")
            {
                string sFilterStateNWCGID = MyNWCGFilter.SelectedValue;
                string sFilterOrgLevel1ID = MyOrgFilter1.SelectedValue;
                OlaFilters2 filters2 = (OlaFilters2)GetCacheOlaFilterList(
                    "OlaFilters2", SessionUserID,
                    sFilterStateNWCGID, sFilterOrgLevel1ID, "", "", "", "");
                DataView filters2DV = filters2.GetDataView();
                AddFilterToolTips(MyOrgFilter2, filters2DV);
            }
        }

        protected void ddlOrgFilter3_PreRender(object sender, EventArgs e)
        {
            if (MyOrgFilter3.Enabled && MyOrgFilter3.Items.Count > 0 && MyOrgFilter3.Items[0].Value != "")
            {
                string sFilterStateNWCGID = MyNWCGFilter.SelectedValue;
                string sFilterOrgLevel1ID = MyOrgFilter1.SelectedValue;
                string sFilterOrgLevel2ID = MyOrgFilter2.SelectedValue;
                OlaFilters3 filters3 = (OlaFilters3)GetCacheOlaFilterList(
                    "OlaFilters3", SessionUserID,
                    sFilterStateNWCGID, sFilterOrgLevel1ID, sFilterOrgLevel2ID, "", "", "");
                DataView filters3DV = filters3.GetDataView();
                AddFilterToolTips(MyOrgFilter3, filters3DV);
            }
        }

        protected void ddlOrgFilter4_PreRender(object sender, EventArgs e)
        {
            if (MyOrgFilter4.Enabled && MyOrgFilter4.Items.Count > 0 && MyOrgFilter4.Items[0].Value != "")
            {
                string sFilterStateNWCGID = MyNWCGFilter.SelectedValue;
                string sFilterOrgLevel1ID = MyOrgFilter1.SelectedValue;
                string sFilterOrgLevel2ID = MyOrgFilter2.SelectedValue;
                string sFilterOrgLevel3ID = MyOrgFilter3.SelectedValue;
                OlaFilters4 filters4 = (OlaFilters4)GetCacheOlaFilterList(
                    "OlaFilters4", SessionUserID,
                    sFilterStateNWCGID, sFilterOrgLevel1ID, sFilterOrgLevel2ID, sFilterOrgLevel3ID,
                    "", "");
                DataView filters4DV = filters4.GetDataView();
                AddFilterToolTips(MyOrgFilter4, filters4DV);
            }
        }

        protected void ddlOrgFilter5_PreRender(object sender, EventArgs e)
        {
            if (MyOrgFilter5.Enabled && MyOrgFilter5.Items.Count > 0 && MyOrgFilter5.Items[0].Value != "")
            {
                string sFilterStateNWCGID = MyNWCGFilter.SelectedValue;
                string sFilterOrgLevel1ID = MyOrgFilter1.SelectedValue;
                string sFilterOrgLevel2ID = MyOrgFilter2.SelectedValue;
                string sFilterOrgLevel3ID = MyOrgFilter3.SelectedValue;
                string sFilterOrgLevel4ID = MyOrgFilter4.SelectedValue;
                OlaFilters5 filters5 = (OlaFilters5)GetCacheOlaFilterList(
                    "OlaFilters5", SessionUserID,
                    sFilterStateNWCGID, sFilterOrgLevel1ID, sFilterOrgLevel2ID, sFilterOrgLevel3ID, 
                    sFilterOrgLevel4ID, "");
                DataView filters5DV = filters5.GetDataView();
                AddFilterToolTips(MyOrgFilter5, filters5DV);
            }
        }

        /// <summary>
        /// Sets each item's title attribute from the FullOrgName column of the row at the same
        /// index. This requires the items and rows to be in the same order with no extra leading
        /// item.
        /// </summary>
        protected virtual void AddFilterToolTips(DropDownList ddl, DataView dv)
        {
            for (int i = 0; i < dv.Count; i++)
            {
                ddl.Items[i].Attributes.Add("title", dv[i]["FullOrgName"].ToString());
            }
        }

        /// <summary>
        /// Handles a level-0 selection. It saves the value, binds level 1 from the list filtered by
        /// that value, and either continues down or stops for the user.
        /// </summary>
        protected void ddlFilter0_ItemSelected(object sender, EventArgs e)
        {
            string sFilterStateNWCGID = MyNWCGFilter.SelectedValue;
            SetSessionFilterID("0", sFilterStateNWCGID);

            OlaFilters1 filters1 = (OlaFilters1)GetCacheOlaFilterList(
                "OlaFilters1", SessionUserID, sFilterStateNWCGID, "", "", "", "", "");
            DataView orgFilter1DV = filters1.GetDataView();
            // The sender's text decides whether defaults apply. A real drop-down event passes the
            // control, whose ToString is not "Default", while the cascade passes the string
            // returned from the level above.
            string s = SetNextFilter(MyNWCGFilter, MyOrgFilter1, orgFilter1DV, "1", sender.ToString());
            if (!String.IsNullOrEmpty(s))
            {
                // A non-empty result means level 1 was set automatically, so the same handling
                // moves on to level 2, carrying the result as the new sender.
                ddlFilter1_ItemSelected(s, null);
            }
            else
            {
                // A null result means a blank item was inserted for the user to choose from, so
                // every level below is cleared and disabled and focus moves to level 1.
                ClearLevel2();
                MyOrgFilter1.Focus();
            }
        }

        /// <summary>
        /// Handles a level-1 selection, whether from the user or from the cascade above. It follows
        /// the same steps as level 0, one level further down.
        /// </summary>
        protected void ddlFilter1_ItemSelected(object sender, EventArgs e)
        {
            //remove the empty row from control and prevent endless loop when we're back here again
            if (MyOrgFilter1.Items[0].ToString() == "")
            {
                MyOrgFilter1.Items.RemoveAt(0);
            }
            string sFilterStateNWCGID = MyNWCGFilter.SelectedValue;
            string sFilterOrgLevel1ID = MyOrgFilter1.SelectedValue;
            // Stores the chosen level-1 value in Session, which is where GetSessionFilterID and
            // GetOlaFilteredWorkForceOrgPaths read it.
            SetSessionFilterID("1", sFilterOrgLevel1ID);

            OlaFilters2 filters2 = (OlaFilters2)GetCacheOlaFilterList(
                "OlaFilters2", SessionUserID, 
                sFilterStateNWCGID, sFilterOrgLevel1ID, "", "", "", "");
            DataView orgFilter2DV = filters2.GetDataView();
            string s = SetNextFilter(MyOrgFilter1, MyOrgFilter2, orgFilter2DV, "2", sender.ToString());
            if (!String.IsNullOrEmpty(s))
            {
                ddlFilter2_ItemSelected(s, null);
            }
            else
            {
                ClearLevel3();
                MyOrgFilter2.Focus();
            }
        }

        protected void ddlFilter2_ItemSelected(object sender, EventArgs e)
        {
            //remove the empty row from control and prevent endless loop when we're back here again
            if (MyOrgFilter2.Items[0].ToString() == "")
            {
                MyOrgFilter2.Items.RemoveAt(0);
            }
            string sFilterStateNWCGID = MyNWCGFilter.SelectedValue;
            string sFilterOrgLevel1ID = MyOrgFilter1.SelectedValue;
            string sFilterOrgLevel2ID = MyOrgFilter2.SelectedValue;
            SetSessionFilterID("2", sFilterOrgLevel2ID);

            OlaFilters3 filters3 = (OlaFilters3)GetCacheOlaFilterList("OlaFilters3", SessionUserID,
                sFilterStateNWCGID, sFilterOrgLevel1ID, sFilterOrgLevel2ID, "", "", "");
            DataView orgFilter3DV = filters3.GetDataView();
            string s = SetNextFilter(MyOrgFilter2, MyOrgFilter3, orgFilter3DV, "3", sender.ToString());
            if (!String.IsNullOrEmpty(s))
            {
                ddlFilter3_ItemSelected(s, null);
            }
            else
            {
                ClearLevel4();
                MyOrgFilter3.Focus();
            }
        }

        protected void ddlFilter3_ItemSelected(object sender, EventArgs e)
        {
            //remove the empty row from control and prevent endless loop when we're back here again
            if (MyOrgFilter3.Items[0].ToString() == "")
            {
                MyOrgFilter3.Items.RemoveAt(0);
            }
            string sFilterStateNWCGID = MyNWCGFilter.SelectedValue;
            string sFilterOrgLevel1ID = MyOrgFilter1.SelectedValue;
            string sFilterOrgLevel2ID = MyOrgFilter2.SelectedValue;
            string sFilterOrgLevel3ID = MyOrgFilter3.SelectedValue;
            SetSessionFilterID("3", sFilterOrgLevel3ID);

            OlaFilters4 filters4 = (OlaFilters4)GetCacheOlaFilterList(
                "OlaFilters4", SessionUserID, 
                sFilterStateNWCGID, sFilterOrgLevel1ID, sFilterOrgLevel2ID, sFilterOrgLevel3ID, "", "");
            DataView orgFilter4DV = filters4.GetDataView();
            string s = SetNextFilter(MyOrgFilter3, MyOrgFilter4, orgFilter4DV, "4", sender.ToString());
            if (!String.IsNullOrEmpty(s))
            {
                ddlFilter4_ItemSelected(s, null);
            }
            else
            {
                ClearLevel5();
                MyOrgFilter4.Focus();
            }
        }

        protected void ddlFilter4_ItemSelected(object sender, EventArgs e)
        {
            //remove the empty row from control and prevent endless loop when we're back here again
            if (MyOrgFilter4.Items[0].ToString() == "")
            {
                MyOrgFilter4.Items.RemoveAt(0);
            }
            string sFilterStateNWCGID = MyNWCGFilter.SelectedValue;
            string sFilterOrgLevel1ID = MyOrgFilter1.SelectedValue;
            string sFilterOrgLevel2ID = MyOrgFilter2.SelectedValue;
            string sFilterOrgLevel3ID = MyOrgFilter3.SelectedValue;
            string sFilterOrgLevel4ID = MyOrgFilter4.SelectedValue;
            SetSessionFilterID("4", sFilterOrgLevel4ID);

            OlaFilters5 filters5 = (OlaFilters5)GetCacheOlaFilterList(
                "OlaFilters5", SessionUserID,
                sFilterStateNWCGID, sFilterOrgLevel1ID, sFilterOrgLevel2ID, sFilterOrgLevel3ID,
                sFilterOrgLevel4ID, "");
            DataView orgFilter5DV = filters5.GetDataView();
            string s = SetNextFilter(MyOrgFilter4, MyOrgFilter5, orgFilter5DV, "5", sender.ToString());
            if (!String.IsNullOrEmpty(s))
            {
                ddlFilter5_ItemSelected(s, null);
            }
            else
            {
                ClearFilteredValues();
                MyOrgFilter5.Focus();
            }
        }

        /// <summary>
        /// Handles the last level. There is no level below, so after storing the value it calls the
        /// page's hooks to apply the filter and finish. Derived pages may override this whole
        /// handler.
        /// </summary>
        protected virtual void ddlFilter5_ItemSelected(object sender, EventArgs e)
        {
            //remove the empty row from control and prevent endless loop when we're back here again
            if (MyOrgFilter5.Items[0].ToString() == "") MyOrgFilter5.Items.RemoveAt(0);
            SetSessionFilterID("5", MyOrgFilter5.SelectedValue);
            // ApplyOrgFilter and FinishFiltering are empty here. Derived pages override them to
            // act on the stored filter values.
            ApplyOrgFilter();
            FinishFiltering();
        }

        /// <summary>
        /// Binds the child drop-down and picks its value from the parent's selection. It returns a
        /// non-null string when the child was set automatically, so the caller continues down. It
        /// returns null when a blank item was inserted for the user to choose.
        /// </summary>
        protected string SetNextFilter(DropDownList ddl1, DropDownList ddl2, DataView dv2, string lvl2, string sel)
        {
            ddl2.DataSource = dv2;
            ddl2.DataBind();
            // Tooltips are added before any blank row is inserted, so item indexes still match the
            // view's rows.
            AddFilterToolTips(ddl2, dv2);

            // A wildcard parent forces the child to the wildcard and locks it. The returned
            // "Wildcard" makes the next level see a wildcard parent too, so every lower level is
            // set the same way.
            if (ddl1.SelectedValue == WILDCARD)
            {
                ddl2.SelectedValue = WILDCARD;
                ddl2.Enabled = false;
                return "Wildcard";
            }
            else if (ddl1.SelectedValue == lvl2)
            {
                // When the parent's value equals this level's number, the child is set to the next
                // number and locked. For example, lvl2 "3" with the parent at "3" selects "4" in
                // the child and returns "Placeholder".
                ddl2.SelectedValue = (int.Parse(lvl2) + 1).ToString();
                ddl2.Enabled = false;
                return "Placeholder";
            }
            else if (sel == "Default")
            {
                // With "Default" as the sender, the child takes the level's Session or user
                // default and stays editable. The returned "Default" keeps the next level on
                // defaults as well.
                string sDefault = GetSessionFilterID(lvl2);
                ddl2.SelectedValue = sDefault;
                ddl2.Enabled = true;
                return "Default";
            }
            else
            {
                // When only one option exists, it is selected without asking the user, and the
                // cascade continues.
                if (ddl2.Items.Count == 1)
                {
                    ddl2.SelectedIndex = 0;
                    ddl2.Enabled = true;
                    return "Single";
                }
                else
                {
                    // With several options, a blank first item forces an explicit choice. The
                    // level's ItemSelected handler removes it once the user picks an item.
                    ddl2.Items.Insert(0, "");
                    ddl2.SelectedIndex = 0;
                    ddl2.Enabled = true;
                    return null;
                }
            }
        }

        /// <summary>
        /// Hook called when the last filter level is chosen. It is empty in the base.
        /// </summary>
        protected virtual void ApplyOrgFilter()
        {
        }

        /// <summary>
        /// Hook called after ApplyOrgFilter at the end of the cascade. It is empty in the base.
        /// </summary>
        protected virtual void FinishFiltering()
        {   
        }

        /// <summary>
        /// Clears and disables level 2 and then each level below it in turn, ending in
        /// ClearFilteredValues. No lower drop-down is left holding choices that depend on an old
        /// parent.
        /// </summary>
        protected void ClearLevel2()
        {
            MyOrgFilter2.Items.Clear();
            MyOrgFilter2.Enabled = false;
            ClearLevel3();
        }

        protected void ClearLevel3()
        {
            MyOrgFilter3.Items.Clear();
            MyOrgFilter3.Enabled = false;
            ClearLevel4();
        }

        protected void ClearLevel4()
        {
            MyOrgFilter4.Items.Clear();
            MyOrgFilter4.Enabled = false;
            ClearLevel5();
        }

        protected void ClearLevel5()
        {
            MyOrgFilter5.Items.Clear();
            MyOrgFilter5.Enabled = false;
            ClearFilteredValues();
        }

        /// <summary>
        /// Hook called after the lowest level is cleared. Derived pages override it to reset
        /// whatever they filtered.
        /// </summary>
        protected virtual void ClearFilteredValues()
        {
        }

        /// <summary>
        /// Kept in ViewState, so the expression survives postbacks of the same page but is not
        /// shared with other pages. It returns null when never set.
        /// </summary>
        protected string FilterExpression
        {
            get 
            {
                if (ViewState["FilterExpr"] != null)
                {
                    return ViewState["FilterExpr"].ToString();
                }
                else
                {
                    return null;
                }
            }
            set 
            {
                ViewState["FilterExpr"] = value;
            }
        }

        /// <summary>
        /// Appends " (Inactive)" to the text of every item whose row has a non-empty InactiveDate,
        /// whatever that date, and then colours those past the date. Items must follow the view's
        /// row order.
        /// </summary>
        protected void FlagInactiveItems(DropDownList ddl, DataView dv)
        {
            int i;
            // Skips a leading blank item, so row r lines up with item r + 1 when the list starts
            // with a placeholder.
            if (ddl.Items[0].Value == "")
            {
                i = 1;
            }
            else
            {
                i = 0;
            }
            for (int r = 0; r < dv.Count; r++)
            {
                if (dv[r]["InactiveDate"].ToString() != "")
                {
                    ddl.Items[i].Text = ddl.Items[i].Text + " (Inactive)";
                }
                i++;
            }
            // Only the text change applies to every dated row. ColorInactiveItems reddens only
            // rows whose date has been reached.
            ColorInactiveItems(ddl, dv);
        }

        /// <summary>
        /// Colours an item red when its row's InactiveDate is today or earlier. A later date leaves
        /// it unstyled, and an empty date is skipped without parsing.
        /// </summary>
        protected void ColorInactiveItems(DropDownList ddl, DataView dv)
        {
            int i;
            if (ddl.Items[0].Value == "")
            {
                i = 1;
            }
            else
            {
                i = 0;
            }
            for (int r = 0; r < dv.Count; r++)
            {
                if (dv[r]["InactiveDate"].ToString() != "")
                {
                    DateTime inactDate = DateTime.Parse(dv[r]["InactiveDate"].ToString()).Date;
                    // Compares dates without times. An InactiveDate equal to today already counts
                    // as reached, since Compare returns 0, which passes the >= 0 test.
                    if (DateTime.Compare(DateTime.Now.Date, inactDate) >= 0)
                    {
                        ddl.Items[i].Attributes.Add("style", "color:red");
                    }
                }
                i++;
            }
        }

        /// <summary>
        /// Depth-first search by control ID starting at Root itself. It returns the first match or
        /// null.
        /// </summary>
        protected Control RecursiveFindControl(Control Root, string Name)
        {
            if (Root.ID == Name)
                return Root;
            foreach (Control ctrl in Root.Controls)
            {
                // The matching subtree is searched twice, once to test and once to return. The
                // result is the same control, found in the same order.
                if (RecursiveFindControl(ctrl, Name) != null)
                    return RecursiveFindControl(ctrl, Name);
            }
            return null;
        }

        /// <summary>
        /// Picks a background colour for an expiry date. It is Salmon when the date is today or
        /// past, Yellow when it falls within warnpd months from today, and White otherwise. For
        /// example, an expiry two months away with warnpd 3 gives Yellow.
        /// </summary>
        protected Color ExpDateColor(string sDate, int warnpd)
        {
            DateTime expiration = DateTime.Parse(sDate).Date;
            // The string is parsed with the current culture, and a text that is not a date throws
            // before any colour is chosen.
            if (DateTime.Compare(DateTime.Now.Date, expiration) >= 0)
            {
                return Color.Salmon;
            }
            else if (DateTime.Compare(DateTime.Now.Date.AddMonths(warnpd), expiration) >= 0)
            {
                return Color.Yellow;
            }
            else
            {
                return Color.White;
            }
        }
       
        /// <summary>
        /// Queues a message for Page_PreRender to show as an alert. Only the last call before
        /// pre-render is kept.
        /// </summary>
        protected void CreateNotificationAlert(string message)
        {
            // Removes single and double quotes and turns newlines into <br />. The text is placed
            // inside a single-quoted script string, so a quote would end the literal early.
            notificationMessage = message
                .Replace("'", "")
                .Replace("\n", "<br />")
                .Replace("\r", "\\r")
                .Replace("\"", "");
        }
        /// <summary>
        /// Holds at most one pending message. A later call in the same request overwrites an
        /// earlier one. Page_PreRender emits it and then clears it.
        /// </summary>
        protected string notificationMessage = null;

        /// <summary>
        /// Queues a success toast, cleaned the same way as alert messages so it fits inside the
        /// single-quoted script call.
        /// </summary>
        protected void CreateToastSuccess(string message)
        {
            toastSuccessMessage = message
                .Replace("'", "")
                .Replace("\n", "<br />")
                .Replace("\r", "\\r")
                .Replace("\"", "");
        }
        /// <summary>
        /// Holds at most one pending success message, which Page_PreRender emits and then clears.
        /// </summary>
        protected string toastSuccessMessage = null;

        /// <summary>
        /// Queues an error toast, with the same character clean-up and overwrite behaviour as the
        /// other two message kinds.
        /// </summary>
        protected void CreateToastError(string message)
        {
            toastErrorMessage = message
                .Replace("'", "")
                .Replace("\n", "<br />")
                .Replace("\r", "\\r")
                .Replace("\"", "");
        }
        protected string toastErrorMessage = null;

        /// <summary>
        /// Turns each queued message into a script that runs on document ready. The three kinds use
        /// different script keys, so all of them can appear in one response.
        /// </summary>
        protected virtual void Page_PreRender(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(notificationMessage))
            {
                String csname1 = "notificationAlert";
                Type cstype = typeof(Page);
                String cstext1 = "$(document).ready(function () { IQSUtility.alert('" + notificationMessage + "'); });";

                // Registering against UpdatePanel1 lets the script run after a partial postback as
                // well. Without that panel, the script is registered against the page.
                UpdatePanel updatePanel = findUpdatePanel1(this.Form);

                if (updatePanel != null)
                {
                    ScriptManager.RegisterClientScriptBlock(updatePanel, typeof(UpdatePanel), csname1, cstext1, true);    
                }
                else
                {
                    ScriptManager.RegisterClientScriptBlock(this, cstype, csname1, cstext1, true);
                }

                // Clearing the field stops the same message from being emitted again if pre-render
                // runs again for this instance.
                notificationMessage = null;
            }

            if (!string.IsNullOrEmpty(toastSuccessMessage))
            {
                String csname2 = "toastSuccessAlert";
                Type cstype = typeof(Page);
                String cstext2 = "$(document).ready(function () { IQSUtility.toastNotficationSuccess('" + toastSuccessMessage + "'); });";

                UpdatePanel updatePanel = findUpdatePanel1(this.Form);

                if (updatePanel != null)
                {
                    ScriptManager.RegisterClientScriptBlock(updatePanel, typeof(UpdatePanel), csname2, cstext2, true);
                }
                else
                {
                    ScriptManager.RegisterClientScriptBlock(this, cstype, csname2, cstext2, true);
                }

                toastSuccessMessage = null;
            }

            if (!string.IsNullOrEmpty(toastErrorMessage))
            {
                String csname2 = "toastErrorAlert";
                Type cstype = typeof(Page);
                String cstext2 = "$(document).ready(function () { IQSUtility.toastNotficationError('" + toastErrorMessage + "'); });";

                UpdatePanel updatePanel = findUpdatePanel1(this.Form);

                if (updatePanel != null)
                {
                    ScriptManager.RegisterClientScriptBlock(updatePanel, typeof(UpdatePanel), csname2, cstext2, true);
                }
                else
                {
                    ScriptManager.RegisterClientScriptBlock(this, cstype, csname2, cstext2, true);
                }

                toastErrorMessage = null;
            }
        }
        /// <summary>
        /// Depth-first search for the control with ID UpdatePanel1 whose type is exactly
        /// UpdatePanel. It returns null when none is found.
        /// </summary>
        private UpdatePanel findUpdatePanel1(Control c1)
        {
            foreach (Control c in c1.Controls)
            {
                // The exact type comparison means a control derived from UpdatePanel does not
                // match, even with the right ID.
                if ((c.GetType() == typeof(UpdatePanel)) && (c.ID == "UpdatePanel1"))
                {
                    return (UpdatePanel)c;
                }
                else if (c.Controls.Count > 0)
                {
                    UpdatePanel result = findUpdatePanel1(c);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Emits script that scrolls the given element to its bottom. ScriptManager is used when
        /// the page has an UpdatePanel so the script also runs after partial postbacks. Otherwise
        /// ClientScript is used.
        /// </summary>
        protected void GoToDivBottom(string divId)
        {
            string s = "var objDiv = document.getElementById(\"" + divId + "\");\n";
            s = s + "objDiv.scrollTop = objDiv.scrollHeight;\n";

            // Only the presence of some UpdatePanel matters here, not which one or its rendering
            // state.
            if (findUpdatePanel(this.Form) != null)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "divGoToBottom", s, true);
            }
            else
            {
                // The check on the registered key keeps two calls in one request from adding the
                // script twice.
                if (!ClientScript.IsStartupScriptRegistered("divGoToBottom"))
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "divGoToBottom", s, true);
                }
            }
        }
        /// <summary>
        /// Returns the first UpdatePanel met in depth-first order, or null. Both branches of the
        /// partial rendering test end with that same panel being returned.
        /// </summary>
        private UpdatePanel findUpdatePanel(Control c)
        {
            UpdatePanel up = null;
            foreach (Control c1 in c.Controls)
            {
                up = null;
                if (c1.GetType() == typeof(UpdatePanel))
                {
                    up = (UpdatePanel)c1;
                    // A panel in partial rendering exits the loop with up still holding it, so the
                    // final return yields it too.
                    if (up.IsInPartialRendering == true)
                    {
                        break;
                    }
                    else
                    {
                        return up;
                    }
                }
                else if (c1.Controls.Count > 0)
                {
                    up = findUpdatePanel(c1);
                    if (up != null)
                        return up;
                }
            }
            // When the loop finishes without a return, up holds the last child's result. This is
            // null unless a panel ended the loop through break.
            return up;
        }

        /// <summary>
        /// True when the current role may view the page. Page_Init uses it to decide on redirects,
        /// and the other Can methods follow the same form for other permissions.
        /// </summary>
        protected bool CanView(String pathAndQuery = null)
        {
            return CanDo(PagePermissions.Permission.View, pathAndQuery);
        }

        protected bool CanEdit(String pathAndQuery = null)
        {
            return CanDo(PagePermissions.Permission.Edit, pathAndQuery);
        }

        protected bool CanDelete(String pathAndQuery = null)
        {
            return CanDo(PagePermissions.Permission.Delete, pathAndQuery);
        }

        protected bool CanQualLowerLevel(String pathAndQuery = null)
        {
            return CanDo(PagePermissions.Permission.QualLowerLevel, pathAndQuery);
        }

        protected bool CanInsertOnly(String pathAndQuery = null)
        {
            return CanDo(PagePermissions.Permission.InsertOnly, pathAndQuery);
        }

        protected bool CanOLAFilter(String pathAndQuery = null)
        {
            return CanDo(PagePermissions.Permission.OLAFilter, pathAndQuery);
        }

        /// <summary>
        /// Creates a new PagePermissions for each call and checks the requested permission for this
        /// page and the Session role name. pathAndQuery is passed on unchanged, including null.
        /// </summary>
        protected bool CanDo(PagePermissions.Permission currentPermission, String pathAndQuery = null)
        {
            PagePermissions pagePermissions = new PagePermissions();
            return pagePermissions.CheckPermission(this, SessionRoleName, currentPermission, pathAndQuery);
        }

        /// <summary>
        /// Looks up email details for the given person IDs and returns them, with heading, subject,
        /// body and a new GUID, as indented JSON for a client popup.
        /// </summary>
        public static String SetupSingleEmailPopup(String[] personIds, String heading, String subject, String body)
        {
            var service = new EmailService();
            var emails = service.GetEmails(personIds);

            // setup the popup
            var preparedEmail = new PreparedEmail();

            preparedEmail.Persons = emails;
            preparedEmail.Heading = heading;
            preparedEmail.Subject = subject;
            preparedEmail.Body = body;
            // The fresh GUID identifies this message. SendEmailMessage later receives it and uses
            // it to find attachments stored in Session under the same ID.
            preparedEmail.EmailID = Guid.NewGuid();
            // convert this to json for sending to the client
            return Newtonsoft.Json.JsonConvert.SerializeObject(preparedEmail, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Like SetupSingleEmailPopup, but with one To recipient and the given people as Bcc.
        /// </summary>
        public static String SetupEmailPopup(String toAddress, String[] bccPersonIds, String heading, String subject, String body)
        {
            var service = new EmailService();

            // send the email to the address that was sent to, or look up the email address using the staff id
            PersonEmail toEmail = new PersonEmail();
            // A supplied address fills both the address and the display name. Without one, the
            // signed-in user's Session email and full name are used, and either may stay unset.
            if (toAddress != null)
            {
                toEmail.EmailAddress = toAddress;
                toEmail.PersonName = toAddress;
            }
            else
            {
                if (HttpContext.Current.Session["EmailAddress"] != null)
                {
                    toEmail.EmailAddress = HttpContext.Current.Session["EmailAddress"].ToString();
                }
                if (HttpContext.Current.Session["UserFullName"] != null)
                {
                    toEmail.PersonName = HttpContext.Current.Session["UserFullName"].ToString();
                }
            }

            List<PersonEmail> toEmails = new List<PersonEmail>() { toEmail }; 
            List<PersonEmail> bccEmails = service.GetEmails(bccPersonIds);

            // setup the popup
            PreparedEmail preparedEmail = new PreparedEmail();

            preparedEmail.Persons = toEmails;
            preparedEmail.BccPersons = bccEmails;
            preparedEmail.Heading = heading;
            preparedEmail.Subject = subject;
            preparedEmail.Body = body;
            preparedEmail.EmailID = Guid.NewGuid();
            // convert this to json for sending to the client
            return Newtonsoft.Json.JsonConvert.SerializeObject(preparedEmail, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Splits the address lists, resolves the sender and attachments from Session, and starts
        /// sending on a background task. It returns without waiting for the send to finish.
        /// </summary>
        public static void SendEmailMessage(String toAddresses, String ccAddresses, String bccAddresses, String subject, String body, Guid emailId)
        {
            // Commas and semicolons both separate addresses, and empty pieces are dropped, but
            // spaces are kept. For example, "a;b,,c" gives three entries, and "a; b" gives "a" and
            // " b".
            List<String> addresses = toAddresses.Split(new[] { ",", ";" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            List<String> ccAddressList = new List<string>();
            if (!String.IsNullOrWhiteSpace(ccAddresses))
            {
                ccAddressList = ccAddresses.Split(new[] { ",", ";" }, StringSplitOptions.RemoveEmptyEntries).ToList(); 
            }

            List<String> bccAddressList = new List<string>();
            if (!String.IsNullOrWhiteSpace(bccAddresses))
            {
                bccAddressList = bccAddresses.Split(new[] { ",", ";" }, StringSplitOptions.RemoveEmptyEntries).ToList(); 
            }

            // The sender stays null when the Session email is missing or only whitespace, and that
            // null is passed on to EmailService.SendEmail.
            String fromEmailAddress = null;
            if ((HttpContext.Current.Session["EmailAddress"] != null)
                && (HttpContext.Current.Session["EmailAddress"].ToString().Trim().Length > 0))
            {
                fromEmailAddress = HttpContext.Current.Session["EmailAddress"].ToString();
            }
            
            Dictionary<String, List<EmailService.EmailAttachment>> attachments = new Dictionary<String, List<EmailService.EmailAttachment>>();
            List<EmailService.EmailAttachment> emailAttachments = GetEmailAttachmentsForEmail(emailId);
            if (emailAttachments != null)
            {
                // All attachments stored for this email go under the single key "ALL".
                attachments.Add("ALL", emailAttachments);
            }

            // Every Session value is read before the task starts, and the lambda captures only
            // local variables. The background thread needs no request context.
            var task = Task.Factory.StartNew(() => EmailService.SendEmail(addresses, ccAddressList, bccAddressList, fromEmailAddress, subject, body, false, attachments));
        }

        /// <summary>
        /// Looks up attachments in the Session dictionary by email GUID. It returns null when the
        /// dictionary or the entry does not exist.
        /// </summary>
        private static List<EmailService.EmailAttachment> GetEmailAttachmentsForEmail(Guid emailId)
        {
            if (HttpContext.Current.Session["EmailFileDictionary"] != null)
            {
                Dictionary<Guid, List<EmailService.EmailAttachment>> emailAttachments = (Dictionary<Guid, List<EmailService.EmailAttachment>>)HttpContext.Current.Session["EmailFileDictionary"];

                if (emailAttachments.ContainsKey(emailId))
                {
                    return emailAttachments[emailId];
                }
            }

            return null;
        }

        /// <summary>
        /// Removes the attachments stored for this email from the Session dictionary. It returns
        /// null in every case.
        /// </summary>
        private static List<EmailService.EmailAttachment> RemoveAttachmentsForEmail(Guid emailId)
        {
            if (HttpContext.Current.Session["EmailFileDictionary"] != null)
            {
                Dictionary<Guid, List<EmailService.EmailAttachment>> emailAttachments = (Dictionary<Guid, List<EmailService.EmailAttachment>>)HttpContext.Current.Session["EmailFileDictionary"];

                if (emailAttachments.ContainsKey(emailId))
                {
                    emailAttachments.Remove(emailId);

                    // Assigns the dictionary back to Session after changing it, so the removal is
                    // stored even if Session holds a copy.
                    HttpContext.Current.Session["EmailFileDictionary"] = emailAttachments;
                }
            }

            return null;
        }

        /// <summary>
        /// Maps the blank input-mask text "__/__/____" to an empty string and returns any other
        /// text as it is.
        /// </summary>
        public string CleanDateTime(string dateTimeText)
        {
            if (dateTimeText.Equals("__/__/____", StringComparison.CurrentCultureIgnoreCase))
            {
                return "";
            }

            return dateTimeText;
        }

        /// <summary>
        /// Fills the sending drop-down with all jobs. When the role may qualify lower levels, the
        /// list is trimmed to the IDs in SessionQLAJobs, and inactive jobs are then coloured.
        /// </summary>
        protected void LoadQLAJobs(object sender, EventArgs e)
		{
			// Meant for use as a control event handler, so sender must be the DropDownList to
			// fill.
			DropDownList dropDown = (DropDownList)sender;
			DataView dataView = new Jobs().SortedDataView();
			DataTable jobsTable = dataView.ToTable();

			if (CanQualLowerLevel())
			{
				for (int i = 0; i < jobsTable.Rows.Count; i++)
				{
					if (!SessionQLAJobs.Contains(jobsTable.Rows[i]["JobID"].ToString()))
					{
						// Stepping i back after RemoveAt keeps the loop on the row that moved into
						// the freed index. Without it, the row after each removed row would be
						// skipped.
						jobsTable.Rows.RemoveAt(i);
						--i;
					}
				}
			}

			dropDown.DataSource = jobsTable;
			dropDown.DataBind();

            // Colours from the trimmed table's view, so rows line up one to one with the bound
            // items.
            ColorInactiveItems(dropDown, jobsTable.DefaultView);
		}

        /// <summary>
        /// Converts ID and NAME columns into a JSON array of id/text pairs. For example, a row with
        /// ID 4 and NAME "Alpha" gives [{"id":4,"text":"Alpha"}]. A null or empty table gives an
        /// empty string, not "[]".
        /// </summary>
        public static String AutoCompleteJSONString(DataTable dt)
        {
            var jsonString = "";
            var select2DTOList = new List<Select2DTO>();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    var select2DTO = new Select2DTO();
                    // The cast unboxes the value directly, so the ID column must hold Int32
                    // values.
                    select2DTO.id = (int)dt.Rows[i]["ID"];
                    select2DTO.text = dt.Rows[i]["NAME"].ToString();
                    select2DTOList.Add(select2DTO);
                }

                jsonString = JsonConvert.SerializeObject(select2DTOList);
            }

            return jsonString;
        }

        /// <summary>
        /// Doubles each single quote, so "it's" becomes "it''s". Null input returns null.
        /// </summary>
        protected string ReplaceSpecialCharacters(string term)
        {
            if (term != null)
                return term.Replace("'", "''");
            else
                return null;
        }

        /// <summary>
        /// Its property names are lowercase because they are serialized as-is to the id and text
        /// keys of the JSON that AutoCompleteJSONString returns.
        /// </summary>
        public class Select2DTO
        {
            public Int32 id { get; set; }
            public String text { get; set; }
        }
    }
}
