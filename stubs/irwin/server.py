#!/usr/bin/env python3
# Stand-in for the IRWIN REST service (ArcGIS FeatureServer style): tokens, then query/add/update/delete of features kept in memory.
import argparse, json, operator, os, re, secrets, threading, time, uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, urlparse

# The URL layout of the IRWINEnvironments rows in TorveLia/db/09_seed.sql.
TOKEN_PATH = "/arcgis/tokens/generateToken"
INCIDENT_PATH = "/arcgis/rest/services/Irwin/FeatureServer"
RESOURCE_PATH = "/arcgis/rest/services/Resource/FeatureServer"
LAYERS = {INCIDENT_PATH + "/0": ("Incidents", "IrwinID"), RESOURCE_PATH + "/0": ("Persons", "IrwinRID"),
          RESOURCE_PATH + "/1": ("Experience", "IrwinEID"), RESOURCE_PATH + "/2": ("Capabilities", "IrwinCID"),
          RESOURCE_PATH + "/3": ("CapabilityTypes", "IrwinCTID"), RESOURCE_PATH + "/4": ("ResourceConflicts", "IrwinRCID")}
KEYS = dict(LAYERS.values())
API_VERSION = "5.0"
PROTECTED = {"objectid", "globalid", "createdbysystem", "createdondatetime"}
GUID_RE = re.compile(r"\{?[0-9a-fA-F]{8}(-[0-9a-fA-F]{4}){3}-[0-9a-fA-F]{12}\}?")
TOKEN_RE = re.compile(r"\s*(?:(\()|(\))|'((?:[^']|'')*)'|(-?\d+(?:\.\d+)?)|(<>|!=|>=|<=|=|<|>)|(\w+))")
OPS = {"=": operator.eq, "<>": operator.ne, "!=": operator.ne, ">": operator.gt, ">=": operator.ge, "<": operator.lt, "<=": operator.le}

rows = {name: [] for name in KEYS}
tokens = {}
lock = threading.Lock()
next_oid = [1]
credentials = None


def now_ms():
    return int(time.time() * 1000)


def new_guid():
    return "{" + str(uuid.uuid4()).upper() + "}"


def norm(v):
    s = str(v).strip()
    return s.strip("{}").lower() if GUID_RE.fullmatch(s) else s.lower()


def get_ci(attrs, name):
    return next((v for k, v in attrs.items() if k.lower() == name.lower()), None)


def set_ci(attrs, name, value):
    attrs[next((k for k in attrs if k.lower() == name.lower()), name)] = value


def compare(op, a, b):
    if a is None or b is None:
        return False
    try:
        if isinstance(a, (int, float)) or isinstance(b, (int, float)):
            return OPS[op](float(a), float(b))
    except ValueError:
        pass
    return OPS[op](norm(a), norm(b))


class Where:
    """The where clauses the client sends: comparisons, IS [NOT] NULL, AND, OR, NOT and brackets."""

    def __init__(self, text):
        self.toks, pos, text = [], 0, (text or "").strip()
        while pos < len(text):
            m = TOKEN_RE.match(text, pos)
            if not m:
                raise ValueError("cannot read the where clause at: " + text[pos:])
            pos = m.end()
            lp, rp, s, num, op, word = m.groups()
            self.toks.append(("(", None) if lp else (")", None) if rp else ("value", s.replace("''", "'")) if s is not None
                             else ("value", float(num)) if num else ("op", op) if op else ("word", word))
        self.i = 0
        self.tree = self.expr() if self.toks else ("and", [])
        if self.i != len(self.toks):
            raise ValueError("unexpected text in the where clause: " + text)

    def peek(self):
        return self.toks[self.i] if self.i < len(self.toks) else (None, None)

    def take(self):
        tok = self.peek()
        self.i += 1
        return tok

    def word(self, w):
        kind, v = self.peek()
        if kind == "word" and v.upper() == w:
            self.i += 1
            return True
        return False

    def expr(self):
        parts = [self.term()]
        while self.word("OR"):
            parts.append(self.term())
        return ("or", parts)

    def term(self):
        parts = [self.factor()]
        while self.word("AND"):
            parts.append(self.factor())
        return ("and", parts)

    def factor(self):
        if self.word("NOT"):
            return ("not", self.factor())
        if self.peek()[0] == "(":
            self.i += 1
            if self.peek()[0] == ")":
                self.i += 1
                return ("or", [])
            e = self.expr()
            if self.take()[0] != ")":
                raise ValueError("a bracket is not closed")
            return e
        left = self.operand()
        if self.word("IS"):
            neg = self.word("NOT")
            if not self.word("NULL"):
                raise ValueError("IS must be followed by NULL or NOT NULL")
            return ("null", left, neg)
        kind, op = self.take()
        if kind != "op":
            raise ValueError("an operator is missing")
        return ("cmp", op, left, self.operand())

    def operand(self):
        kind, v = self.take()
        if kind not in ("word", "value"):
            raise ValueError("a field or value is missing")
        return (kind, v)

    def match(self, attrs, node=None):
        node = node or self.tree
        val = lambda o: get_ci(attrs, o[1]) if o[0] == "word" else o[1]
        if node[0] == "or":
            return any(self.match(attrs, n) for n in node[1])
        if node[0] == "and":
            return all(self.match(attrs, n) for n in node[1])
        if node[0] == "not":
            return not self.match(attrs, node[1])
        if node[0] == "null":
            return (val(node[1]) is None) != node[2]
        return compare(node[1], val(node[2]), val(node[3]))


def error(code, message, details=None):
    return {"error": {"code": code, "message": message, "details": details or []}}


def failure(code, text):
    return {"success": False, "error": {"code": code, "description": [{"code": code, "description": text}]}}


def find(layer, attrs):
    for key in (KEYS[layer], "GlobalID", "OBJECTID"):
        v = get_ci(attrs, key)
        if v not in (None, ""):
            return next((r for r in rows[layer] if compare("=", get_ci(r["attributes"], key), v)), None)
    return None


def store(layer, attrs, geometry=None, system=None):
    """Gives a new feature its OBJECTID, GlobalID and key GUID (kept when seeded) and its audit fields."""
    key, t = KEYS[layer], now_ms()
    guid = get_ci(attrs, key) if system is None and get_ci(attrs, key) else new_guid()
    attrs.update({"OBJECTID": next_oid[0], "GlobalID": guid})
    set_ci(attrs, key, guid)
    for name, value in (("CreatedOnDateTime", t), ("ModifiedOnDateTime", t), ("CreatedBySystem", system), ("ModifiedBySystem", system)):
        if system is not None or get_ci(attrs, name) is None:
            set_ci(attrs, name, value)
    next_oid[0] += 1
    feature = {"attributes": attrs}
    if geometry:
        feature["geometry"] = geometry
    rows[layer].append(feature)
    return feature


def check_add(layer, attrs):
    """Returns why a new feature is refused, or None; a new person like a valid one is quarantined against it."""
    if layer == "Capabilities":
        if not find("Persons", {"IrwinRID": get_ci(attrs, "IrwinRID")}):
            return "IrwinRID '%s' is not a resource." % get_ci(attrs, "IrwinRID")
        if not find("CapabilityTypes", {"IrwinCTID": get_ci(attrs, "IrwinCTID")}):
            return "IrwinCTID '%s' is not a capability type." % get_ci(attrs, "IrwinCTID")
    if layer == "Persons":
        names = [get_ci(attrs, f) for f in ("NameFirst", "NameLast", "BirthMonthDay")]
        same = all(names) and next((r for r in rows["Persons"] if get_ci(r["attributes"], "IsValid") != 0 and
                                    all(compare("=", get_ci(r["attributes"], f), n) for f, n in zip(("NameFirst", "NameLast", "BirthMonthDay"), names))), None)
        attrs["IsQuarantined"] = 1 if same else 0
        attrs["_parent"] = get_ci(same["attributes"], "IrwinRID") if same else None
    return None


def add_features(layer, form, system):
    results, staged = [], []
    for f in json.loads(form.get("features") or "[]"):
        attrs = {k: v for k, v in (f.get("attributes") or {}).items() if not isinstance(v, (list, dict))}
        problem = check_add(layer, attrs)
        results.append(failure(1000, problem) if problem else None)
        staged.append((attrs, f.get("geometry")))
    if any(results) and form.get("rollbackonfailure", "true").lower() in ("1", "true"):
        return {"addResults": [r or failure(1003, "Operation rolled back.") for r in results]}
    for i, (attrs, geometry) in enumerate(staged):
        if results[i]:
            continue
        parent = attrs.pop("_parent", None)
        a = store(layer, attrs, geometry, system)["attributes"]
        if parent:
            store("ResourceConflicts", {"ChildIrwinRID": a["IrwinRID"], "ParentIrwinRID": parent}, None, system)
        results[i] = {"objectId": a["OBJECTID"], "globalId": a["GlobalID"], KEYS[layer]: a["GlobalID"], "success": True,
                      "attributes": {"IsQuarantined": get_ci(a, "IsQuarantined")}}
    return {"addResults": results}


def update_features(layer, form, system):
    results, staged = [], []
    for f in json.loads(form.get("features") or "[]"):
        row = find(layer, f.get("attributes") or {})
        results.append(None if row else failure(1019, "Object is missing."))
        staged.append((row, f))
    if any(results) and form.get("rollbackonfailure", "true").lower() in ("1", "true"):
        return {"updateResults": [r or failure(1003, "Operation rolled back.") for r in results]}
    for i, (row, f) in enumerate(staged):
        if results[i]:
            continue
        a = row["attributes"]
        for k, v in (f.get("attributes") or {}).items():
            if v is not None and not isinstance(v, (list, dict)) and k.lower() not in PROTECTED | {KEYS[layer].lower()}:
                set_ci(a, k, v)
        set_ci(a, "ModifiedOnDateTime", now_ms())
        set_ci(a, "ModifiedBySystem", system)
        if f.get("geometry"):
            row["geometry"] = f["geometry"]
        results[i] = {"objectId": a["OBJECTID"], "globalId": a["GlobalID"], KEYS[layer]: get_ci(a, KEYS[layer]), "success": True,
                      "attributes": {"IsQuarantined": get_ci(a, "IsQuarantined")}}
    return {"updateResults": results}


def delete_features(layer, form):
    if form.get("objectids"):
        ids = {int(x) for x in form["objectids"].split(",") if x.strip()}
        gone = [r for r in rows[layer] if r["attributes"]["OBJECTID"] in ids]
    elif form.get("where"):
        where = Where(form["where"])
        gone = [r for r in rows[layer] if where.match(r["attributes"])]
    else:
        return error(400, "Unable to complete operation.", ["'where' or 'objectIds' is required."])
    rows[layer][:] = [r for r in rows[layer] if r not in gone]
    return {"success": True, "deleteResults": [{"objectId": r["attributes"]["OBJECTID"], "globalId": r["attributes"]["GlobalID"], "success": True} for r in gone]}


def query(layer, form):
    where = Where(form.get("where") or "1=1")
    out = [c.strip().lower() for c in (form.get("outfields") or "*").split(",")]
    geometry = form.get("returngeometry", "true").lower() in ("1", "true")
    features, names = [], {}
    for r in rows[layer]:
        if where.match(r["attributes"]):
            attrs = {k: v for k, v in r["attributes"].items() if "*" in out or k.lower() in out}
            names.update({k: type(v).__name__ for k, v in attrs.items() if v is not None})
            features.append(dict({"attributes": attrs}, **({"geometry": r["geometry"]} if geometry and "geometry" in r else {})))
    types = {"int": "esriFieldTypeInteger", "float": "esriFieldTypeDouble", "bool": "esriFieldTypeSmallInteger"}
    return {"objectIdFieldName": "OBJECTID", "globalIdFieldName": "GlobalID", "geometryType": "esriGeometryPoint",
            "spatialReference": {"wkid": 4326, "latestWkid": 4326},
            "fields": [{"name": k, "alias": k, "type": types.get(t, "esriFieldTypeString")} for k, t in names.items()],
            "features": features}


def answer(path, form, referer):
    if path == TOKEN_PATH:
        if (form.get("username"), form.get("password")) != credentials:
            return error(400, "Unable to generate token.", ["Invalid username or password."])
        try:
            minutes = int(form.get("expiration") or 60)
        except ValueError:
            return error(400, "Unable to generate token.", ["'expiration' must be a number of minutes."])
        token = secrets.token_hex(24)
        tokens[token] = now_ms() + minutes * 60000
        return {"token": token, "expires": tokens[token], "ssl": False}
    if not form.get("token"):
        return error(499, "Token Required")
    if tokens.get(form["token"], 0) < now_ms():
        return error(498, "Invalid Token")
    if path in (INCIDENT_PATH, RESOURCE_PATH):
        return {"IRWIN_API_Version": API_VERSION, "layers": [{"id": int(p.rsplit("/", 1)[1]), "name": n} for p, (n, k) in LAYERS.items() if p.startswith(path)]}
    base, _, action = path.rpartition("/")
    if base not in LAYERS or action not in ("query", "addFeatures", "updateFeatures", "deleteFeatures"):
        return None
    layer = LAYERS[base][0]
    try:
        if action == "query":
            return query(layer, form)
        if action == "deleteFeatures":
            return delete_features(layer, form)
        return (add_features if action == "addFeatures" else update_features)(layer, form, referer or form.get("referer") or "TorveLia")
    except (ValueError, TypeError, AttributeError) as e:
        return error(400, "Unable to complete operation.", [str(e)])


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_GET(self):
        self.reply(dict(parse_qsl(urlparse(self.path).query, keep_blank_values=True)))

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8")
        form = dict(parse_qsl(urlparse(self.path).query, keep_blank_values=True))
        form.update(parse_qsl(body, keep_blank_values=True))
        self.reply(form)

    def reply(self, form):
        path = urlparse(self.path).path.rstrip("/")
        form = {k.lower(): v for k, v in form.items()}
        with lock:
            result = {"currentVersion": 10.81, "IRWIN_API_Version": API_VERSION} if path == "" and self.command == "GET" else answer(path, form, self.headers.get("Referer"))
        status = 200 if result is not None else 404
        data = json.dumps(result if result is not None else error(404, "Not found: " + path)).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


def main():
    global credentials
    p = argparse.ArgumentParser(description="Stand-in IRWIN server on 127.0.0.1")
    p.add_argument("--port", type=int, default=8091)
    p.add_argument("--user", required=True, help="the user name a token is given for")
    p.add_argument("--password", required=True)
    p.add_argument("--seed", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "seed.json"))
    args = p.parse_args()
    credentials = (args.user, args.password)
    if os.path.exists(args.seed):
        with open(args.seed, encoding="utf-8") as f:
            for layer, features in json.load(f).items():
                if layer.startswith("_"):
                    continue
                for feature in features:
                    store(layer, dict(feature["attributes"]), feature.get("geometry"))
    ThreadingHTTPServer(("127.0.0.1", args.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
