/*
 * Runs the two-step ROSS system registration. Callers set SystemID, RossUsername and
 * RossUserPassword, then call SendUpdate. SendUpdate submits a RegisterSystem request and, once
 * ROSS acknowledges it, saves the returned distribution ID as the System Reg DistributionID
 * property. A later RetrieveResult call reads that property back to fetch the outcome; on success
 * it deletes the property and records the date under System Registered. Both methods leave a short
 * Status and an HTML Description for display.
 */
namespace TorveLia
{
    using System;

    public class SystemReg : BaseObject
    {
        private String _SystemID;
        private String _RossUsername;
        private String _RossUserPassword;
        private String _DistributionID;
        private String _Status;
        private String _Description;

        /// <summary>
        /// These setters are write-only; the values are only passed on to each new RossService.
        /// </summary>
        public String SystemID { set { _SystemID = value; } }
        public String RossUsername { set { _RossUsername = value; } }
        public String RossUserPassword { set { _RossUserPassword = value; } }
        public String Status { get { return _Status; } }
        public String Description { get { return _Description; } }

        public Boolean SendUpdate()
        {
            // Each call builds a new RossService, so the credentials must be set on this object
            // first.
            RossService rossSvc = new RossService();

            rossSvc.SystemID = _SystemID;
            rossSvc.RossUsername = _RossUsername;
            rossSvc.RossUserPassword = _RossUserPassword;
            rossSvc.UpdateType = RossService.UpdateTypeEnum.RegisterSystem;

            String stat = rossSvc.SendUpdate();
            // "0" means ROSS acknowledged the message; any other value is handled as an exception
            // identifier.
            if (stat == "0")
            {
                _Status = "Pending";
                _Description = "Message was acknowledged by ROSS.  Retrieve Results later.";
                _DistributionID = rossSvc.DistributionID;
                IqsProperty prop = new IqsProperty();
                prop.ItemID = "System Reg DistributionID";
                prop.PropertyValue = rossSvc.DistributionID;
                // Saving the distribution ID lets RetrieveResult run in a later request on a new
                // SystemReg instance.
                prop.Update();
                return true;
            }
            else
            {
                RossOutcomes rc = new RossOutcomes();
                // RossOutcomes maps the status and the first response message to an outcome ID
                // that supplies the name, description and instructions.
                String id = rc.IdForException(stat, rossSvc.ResponseMessage[0]);
                _Status = rc.OutcomeName(id);
                // The text contains <br/> tags, so it breaks into lines when shown as HTML.
                _Description = "No action: " + rc.OutcomeDescription(id)
                            + "<br/>" + rc.Instructions(id)
                            + "<br/><br/>Error Message:<br/>"
                            + rossSvc.ResponseMessage[0];
                return false;
            }
        }

        public String RetrieveResult()
        {
            String result = "";
            RossService rossSvc = new RossService();

            rossSvc.SystemID = _SystemID;
            rossSvc.RossUsername = _RossUsername;
            rossSvc.RossUserPassword = _RossUserPassword;
            IqsProperties prop = new IqsProperties();
            // Reads the distribution ID that SendUpdate saved.
            rossSvc.DistributionID = prop.GetPropertyValue("System Reg DistributionID");
            rossSvc.UpdateType = RossService.UpdateTypeEnum.RegisterSystem;
            result = rossSvc.RetrieveResults();
            if (result == "0")
            {
                _Status = "Success";
                _Description = "Update was completed successfully.";

                IqsProperty property = new IqsProperty();
                // The pending distribution ID is deleted before the registration date is saved.
                property.Delete("System Reg DistributionID");
                property.ItemID = "System Registered";
                // The date is formatted in the server's short date format.
                property.PropertyValue = DateTime.Now.ToShortDateString();
                property.Update();
                return result;
            }
            else if (result.StartsWith("ex"))
            {
                RossOutcomes rc = new RossOutcomes();
                String id = rc.IdForException(result, rossSvc.ResponseMessage[0]);
                _Status = rc.OutcomeName(id);
                _Description = "Result not retrieved: " + rc.OutcomeDescription(id)
                            + "<br/>" + rc.Instructions(id)
                            + "<br/><br/>Error Message:<br/>"
                            + rossSvc.ResponseMessage[0];
                return "";
            }
            else
            {
                // This covers a failure that came back with no response codes.
                if (rossSvc.ResponseCode.Count == 0)
                {
                    _Status = "Result Not Retrieved";
                    _Description = "ROSS result does not contain any information. Action failed, but no error code or error message were provided.<br/>Try again later. If error persists, notify the ROSS help desk and then send the ticket number to your regional IQS representative.";
                    _Description = "";
                    return "";
                }

                String x = "";
                // Builds one line per code and message; for example, GOR-001 and GOR-002 give
                // "GOR-001: m1<br/>GOR-002: m2<br/>".
                for (int i = 0; i < rossSvc.ResponseCode.Count; i++)
                {
                    x = x + rossSvc.ResponseCode[i] + ": " + rossSvc.ResponseMessage[i] + "<br/>";
                }
                // Only the first code decides the status: GOR-001 to GOR-003 mean the results are
                // not yet available, and every other code, including GOR-004 and GENRL99999,
                // yields System Registration Failed with the same text.
                switch (rossSvc.ResponseCode[0])
                {
                    case "GOR-001":
                    case "GOR-002":
                    case "GOR-003":
                        _Status = "Result Not Retrieved";
                        _Description = "Result Not Retrieved: Results are not available.<br/>Try again later. If error persists, notify the ROSS help desk and then send the ticket number and error message to your regional IQS representative.<br/><br/>Error Message:<br/>" + x;
                        break;
                    case "GOR-004":
                    case "GENRL99999":
                        _Status = "System Registration Failed";
                        _Description = "System Registration Failed.<br/>Try again later. If error persists, notify the ROSS help desk and then send the ticket number and error message to your regional IQS representative.<br/><br/>Error Message:<br/>" + x;
                        break;                    
                    default:
                         _Status = "System Registration Failed";
                        _Description = "System Registration Failed.<br/>Try again later. If error persists, notify the ROSS help desk and then send the ticket number and error message to your regional IQS representative.<br/><br/>Error Message:<br/>" + x;
                        break;
                }
            }
            // Every path that is not a success returns an empty string.
            return "";
        }
    }
}
