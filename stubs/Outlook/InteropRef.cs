// Build-time only (not in OutlookStandIn.dll): compiled with OutlookMgr.cs into a reference copy named
// gTaskSync, it turns [TypeIdentifier] into a plain attribute, so the compiler sees the program's
// interop interfaces as ordinary types (not no-PIA embedded ones) that the stand-in can implement.
namespace Microsoft.Office.Interop.Outlook {
    class TypeIdentifierAttribute : System.Attribute {
        public TypeIdentifierAttribute() { }
        public TypeIdentifierAttribute(string g, string n) { }
    }
}
