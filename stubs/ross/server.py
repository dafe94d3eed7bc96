#!/usr/bin/env python3
# Stand-in for the ROSS SOAP 1.1 services (resource, clearinghouse, resource order, notifications) on one URL, keeping what it is sent.
import argparse, itertools, json, threading, uuid
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

SOAP = "http://schemas.xmlsoap.org/soap/envelope/"
COMMON = "http://nwcg.gov/services/ross/common_types/1.1"
ORDER = "http://nwcg.gov/services/ross/resource_order/1.1"
NOTIFY = "http://nwcg.gov/services/ross/resource_order_notification/1.1"

people = {}        # RCID -> the person as last sent
by_guid = {}       # ExternalEntityID (the site's person GUID) -> RCID
operations = {}    # DistributionID -> (ReturnCode, Code, Description, result element, request XML)
notices = []       # queued notification payloads, oldest first
systems = set()
rcids = itertools.count(100001)
lock = threading.Lock()
credentials = None


class Fault(Exception):
    pass


def sub(parent, tag, text=None):
    e = ET.SubElement(parent, tag)
    e.text = text
    return e


def val(el, path):
    n = el.find(path) if el is not None else None
    return (n.text or "").strip() if n is not None else ""


def unit(el, path):
    return (val(el, path + "/UnitIDPrefix"), val(el, path + "/UnitIDSuffix"))


def add_unit(parent, tag, u):
    e = sub(parent, tag)
    sub(e, "UnitIDPrefix", u[0])
    sub(e, "UnitIDSuffix", u[1])


def person_key(rcid, p):
    """The result block after a person operation: its RCID and names, as RossService.cs looks them up."""
    r = ET.Element("Result")
    key = sub(r, "ResourceKey")
    sub(sub(key, "ResourceID"), "EntityID", rcid)
    names = sub(key, "PersonKey")
    for n in ("FirstName", "MiddleName", "LastName"):
        sub(names, n, p.get(n, ""))
    return r


def notify(action, rcid=None, provider=None, dispatch=None, guid=None):
    """A notification laid out the way RossNotification.cs walks it: one indented child per step."""
    x = ET.Element("Notification")
    sub(sub(x, "NotificationHeader"), "Action", action)
    if action in ("Create", "Update"):
        block = sub(x, "RegisterPersonResource" if action == "Create" else "UpdateResourceOrganization")
        sub(sub(block, "ResourceID"), "EntityID", rcid)
    if action == "Update":
        add_unit(x, "ProviderUnitID", provider)
        add_unit(x, "DispatchUnitID", dispatch)
    else:
        add_unit(sub(x, "PersonResource"), "ProviderUnitID", provider)
        sub(sub(x, "ExternalResourceID"), "ExternalEntityID", guid)
    ET.indent(x, " ")
    notices.append(x)


def known(req):
    rcid = val(req, "ResourceKey/ResourceID/EntityID")
    if rcid not in people:
        return rcid, (-1, "RES-0404", "Resource '%s' was not found in ROSS." % rcid, None)
    return rcid, None


def names_of(req, path):
    return {n: val(req, path + "/" + n) for n in ("FirstName", "MiddleName", "LastName")}


def register_system(req):
    systems.add(val(req, "MessageOriginator/SystemOfOrigin/SystemID"))
    r = ET.Element("Result")
    sub(r, "SystemID", val(req, "MessageOriginator/SystemOfOrigin/SystemID"))
    return 0, None, "System instance registered.", r


def register_person(req):
    guid = val(req, "ExternalResourceID/ExternalEntityID")
    p = dict(names_of(req, "PersonResource"), guid=guid, provider=unit(req, "PersonResource/ProviderUnitID"),
             dispatch=unit(req, "MessageOriginator/DispatchUnitID"), created=False, quals=[])
    if not guid or not p["LastName"]:
        return -1, "RCH-0001", "ExternalEntityID and LastName are required.", None
    rcid = by_guid.get(guid)
    if rcid is None:
        same = next((r for r, q in people.items() if all(q[n].lower() == p[n].lower() for n in ("FirstName", "MiddleName", "LastName")) and q["provider"] == p["provider"]), None)
        if same:
            notify("Delete", provider=p["provider"], guid=guid)
            return -1, "RCH-0409", "Duplicate of person resource %s (%s %s)." % (same, p["FirstName"], p["LastName"]), None
        rcid = str(next(rcids))
        people[rcid], by_guid[guid] = p, rcid
    notify("Create", rcid, p["provider"], guid=guid)
    return 0, None, "Person resource registered.", person_key(rcid, people[rcid])


def create_person(req):
    rcid, failed = known(req)
    if failed:
        return failed
    p = people[rcid]
    p.update(names_of(req, "ResourceKey/PersonKey"), created=True, provider=unit(req, "PersonResource/ProviderUnitID"),
             quals=[val(q, "CatalogItem/CatalogItemMnemonic") for q in req.findall("PersonResource/Qualifications/Qualification")],
             fitness=val(req, "PersonResource/Fitness/FitnessCode"), employment=val(req, "PersonResource/EmploymentClass"))
    return 0, None, "Person resource created.", person_key(rcid, p)


def update_person(req):
    rcid, failed = known(req)
    if failed:
        return failed
    p = people[rcid]
    before = (p["provider"], p["dispatch"])
    p.update({n: v for n, v in names_of(req, "PersonResource").items() if v}, provider=unit(req, "PersonResource/ProviderUnitID"),
             dispatch=unit(req, "MessageOriginator/DispatchUnitID"), fitness=val(req, "PersonResource/Fitness/FitnessCode"),
             employment=val(req, "PersonResource/EmploymentClass"))
    if (p["provider"], p["dispatch"]) != before:
        notify("Update", rcid, p["provider"], p["dispatch"])
    return 0, None, "Person resource updated.", person_key(rcid, p)


def replace_quals(req):
    rcid, failed = known(req)
    if failed:
        return failed
    people[rcid]["quals"] = [val(q, "CatalogItem/CatalogItemMnemonic") for q in req.findall("ResourceQualification")]
    return 0, None, "%d qualifications replaced." % len(people[rcid]["quals"]), person_key(rcid, people[rcid])


def delete_person(req):
    rcid, failed = known(req)
    if failed:
        return failed
    p = people.pop(rcid)
    by_guid.pop(p["guid"], None)
    return 0, None, "Person resource deleted.", person_key(rcid, p)


WRITES = {"RegisterSystemInstanceReq": register_system, "RegisterPersonResourceReq": register_person,
          "CreatePersonResourceReq": create_person, "UpdatePersonResourceReq": update_person,
          "ReplacePersonResourceQualificationsReq": replace_quals, "DeletePersonResourceReq": delete_person}


def status(tag, code, msg_code, text):
    m = "<c:ResponseMessage>%s<c:Description>%s</c:Description></c:ResponseMessage>" % (
        "<c:Code>%s</c:Code>" % escape(msg_code) if msg_code else "", escape(text))
    return "<%s><c:ReturnCode>%d</c:ReturnCode>%s</%s>" % (tag, code, m, tag)


def results(dist):
    if dist not in operations:
        return '<o:GetOperationResultsResp xmlns:o="%s">%s</o:GetOperationResultsResp>' % (
            ORDER, status("o:ResponseStatus", -1, "ORD-0404", "No operation with DistributionID '%s'." % dist))
    code, msg_code, text, result = operations[dist][:4]
    x = ET.Element("OperationResults")
    s = sub(x, "ResponseStatus")
    sub(s, "ReturnCode", str(code))
    m = sub(s, "ResponseMessage")
    if msg_code:
        sub(m, "Code", msg_code)
    sub(m, "Description", text)
    x.append(result if result is not None else ET.Element("Result"))
    ET.indent(x, " ")
    return '<o:GetOperationResultsResp xmlns:o="%s">%s%s</o:GetOperationResultsResp>' % (
        ORDER, ET.tostring(x, encoding="unicode"), status("o:ResponseStatus", code, msg_code, text))


def notifications(req):
    count = int(val(req, "MaxRecordsToReturn") or 50)
    batch, notices[:] = notices[:count], notices[count:]
    items = "".join("<n:NotificationMessage>%s</n:NotificationMessage>" % ET.tostring(x, encoding="unicode") for x in batch)
    return '<n:GetNotificationsResp xmlns:n="%s"><n:ResponseStatus><c:ReturnCode>0</c:ReturnCode></n:ResponseStatus><n:NotificationMessages>%s</n:NotificationMessages></n:GetNotificationsResp>' % (NOTIFY, items)


def answer(envelope):
    for e in envelope.iter():
        e.tag = e.tag.rsplit("}", 1)[-1]
    body = envelope.find("Body")
    req = body[0] if body is not None and len(body) else None
    op = req.tag if req is not None else ""
    if op == "ServicePingReq":
        return "<c:ServicePingResp/>"
    token = envelope.find("Header/Security/UsernameToken")
    if credentials and (val(token, "Username"), val(token, "Password")) != credentials:
        raise Fault("Invalid Credentials: the user name or password is not correct.")
    if op == "GetOperationResultsReq":
        return results(val(req, "DistributionID"))
    if op == "GetNotificationsReq":
        return notifications(req)
    if op not in WRITES:
        raise Fault("Unknown operation: " + (op or "(empty body)"))
    dist = str(uuid.uuid4())
    operations[dist] = WRITES[op](req) + (ET.tostring(req, encoding="unicode"),)
    return '<c:MessageAcknowledgement><c:DistributionID>%s</c:DistributionID>%s</c:MessageAcknowledgement>' % (
        dist, status("c:ResponseStatus", 0, None, "Message received."))


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_GET(self):
        with lock:
            state = {"systems": sorted(systems), "people": people, "operations": len(operations), "notifications": len(notices)}
        self.send(200, "application/json", json.dumps(state, indent=1))

    def do_POST(self):
        data = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        code = 200
        try:
            with lock:
                inner = answer(ET.fromstring(data))
        except (Fault, ET.ParseError) as e:
            code = 500
            inner = "<s:Fault><faultcode>s:Client</faultcode><faultstring>%s</faultstring></s:Fault>" % escape(str(e))
        self.send(code, "text/xml; charset=utf-8", '<?xml version="1.0" encoding="utf-8"?><s:Envelope xmlns:s="%s" xmlns:c="%s"><s:Body>%s</s:Body></s:Envelope>' % (SOAP, COMMON, inner))

    def send(self, code, ctype, text):
        data = text.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


def main():
    global credentials
    p = argparse.ArgumentParser(description="Stand-in ROSS SOAP server on 127.0.0.1")
    p.add_argument("--port", type=int, default=8092)
    p.add_argument("--user", help="when given, the ROSS user name the Security header must carry")
    p.add_argument("--password")
    args = p.parse_args()
    credentials = (args.user, args.password or "") if args.user else None
    ThreadingHTTPServer(("127.0.0.1", args.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
