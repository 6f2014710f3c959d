# Stand-in for the central cloud service, NOT the real service: builds the master-data sync zip
# that the program's download job applies. The zip holds PosDataV2.sql, read line by line:
#   c=><SQL>            starts a command
#   p=><name>=<value>   adds a parameter ({NULL} = DBNull); the program splits on '=', so a value
#                       may hold no '=' and no line break
#   e=>                 executes it
# Each row becomes one INSERT OR REPLACE with one parameter per column.
import io
import re
import zipfile

NAME = re.compile(r"^[A-Za-z_][A-Za-z0-9_]*$")


def _value(value):
    if value is None:
        return "{NULL}"
    if value is True or value is False:
        return "1" if value else "0"
    text = str(value)
    if "=" in text or "\r" in text or "\n" in text:
        raise ValueError("value %r has '=' or a line break, which the sync file cannot carry" % text)
    return text


def _row_tenant_ok(table, row, tenant_id, included):
    """A row belongs to the tenant by its TenantId (Tenant by Id), or else by the row it points at
    (CampaignId, LoyaltyProgramId...) among the rows already taken."""
    if table == "Tenant":
        return row.get("Id") == tenant_id or row.get("ParentTenantId") == tenant_id
    if "TenantId" in row:
        return row["TenantId"] == tenant_id
    for column, value in row.items():
        parent = column[:-2] if column.endswith("Id") else None
        if parent in included and value is not None:
            return value in included[parent]
    return True


def build_sql(master, tenant_id):
    """PosDataV2.sql text for one tenant, and the number of rows in it."""
    lines, included, count = [], {}, 0
    for entry in master["tables"]:
        table = entry["table"]
        if not NAME.match(table):
            raise ValueError("bad table name %r" % table)
        taken = included.setdefault(table, set())
        for row in entry["rows"]:
            if not _row_tenant_ok(table, row, tenant_id, included):
                continue
            columns = list(row)
            for column in columns:
                if not NAME.match(column):
                    raise ValueError("bad column name %r in %s" % (column, table))
            lines.append("c=>INSERT OR REPLACE INTO [%s] (%s) VALUES (%s)" % (
                table, ", ".join("[%s]" % c for c in columns), ", ".join("@" + c for c in columns)))
            lines.extend("p=>@%s=%s" % (c, _value(row[c])) for c in columns)
            lines.append("e=>")
            taken.add(row.get("Id"))
            count += 1
    return "\r\n".join(lines) + "\r\n", count


def build_zip(master, tenant_id):
    """The zip bytes holding PosDataV2.sql, and the number of rows."""
    sql, count = build_sql(master, tenant_id)
    buf = io.BytesIO()
    with zipfile.ZipFile(buf, "w", zipfile.ZIP_DEFLATED) as z:
        z.writestr("PosDataV2.sql", sql.encode("utf-8"))
    return buf.getvalue(), count


def validate(master):
    """Raises ValueError when the master data cannot be written as a sync file."""
    for entry in master.get("tables", []):
        for row in entry.get("rows", []):
            for value in row.values():
                _value(value)
    build_sql(master, 0)
