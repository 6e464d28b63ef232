/*
 * Holds one catalog entry as a set of string fields (display text, ident, two conversion factors,
 * unit, source, tag) plus an arbitrary payload object, and converts it to and from XML elements
 * whose names come from the shared string table. Entries are built from strings, from floats
 * formatted by DecimalFormatter, from another entry, or from XML through ReadXml. Equality and
 * hashing let entries serve as dictionary keys or set members, and Compare orders them by ident.
 * The XML writers share one attribute layout that ReadXml reads back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Xml.Linq;

using App.Shared;

namespace Core
{
    /// <summary>
    /// The debugger shows the four main fields and the tag on one line, while the backing fields
    /// below are hidden so they do not appear twice.
    /// </summary>
    [DebuggerDisplay("{Display} ({Ident}) = {FactorPpm} : {FactorMgm3} - {Tag}")]
    public class CatalogEntry : IEquatable<CatalogEntry>, IComparer<CatalogEntry>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _Display;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _Ident;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _FactorPpm;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _FactorMgm3;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _Unit;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _Source;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _Tag = String.Empty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Object _Payload = null;

        public CatalogEntry() { }

        /// <summary>
        /// Any of the four required attributes missing makes ReadXml throw, since Attribute returns
        /// null and its Value is then read.
        /// </summary>
        public CatalogEntry(XElement xml)
        {
            ReadXml(xml);
        }

        /// <summary>
        /// Copies field by field through the accessors; the payload reference is shared with the
        /// source entry, not cloned.
        /// </summary>
        public CatalogEntry(CatalogEntry other)
        {
            SetDisplay(other.GetDisplay());
            SetIdent(other.GetIdent());
            SetFactorPpm(other.GetFactorPpm());
            SetFactorMgm3(other.GetFactorMgm3());
            SetUnit(other.GetUnit());
            SetSource(other.GetSource());
            SetPayload(other.GetPayload());
            SetTag(other.GetTag());
        }

        /// <summary>
        /// A blank or whitespace unit falls back to the ident, so with ident "CO" and no unit the
        /// entry's unit is "CO".
        /// </summary>
        public CatalogEntry(String sDisplay, String sIdent, String sFactorPpm, String sFactorMgm3, String sSource = null, String sUnit = null, Object oPayload = null, String sTag = null)
        {
            SetDisplay(sDisplay);
            SetIdent(sIdent);
            SetFactorPpm(sFactorPpm);
            SetFactorMgm3(sFactorMgm3);
            SetUnit(String.IsNullOrWhiteSpace(sUnit) ? sIdent : sUnit);
            SetSource(sSource);
            SetPayload(oPayload);
            SetTag(sTag);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CatalogEntry(String sDisplay, String sIdent, float factorPpm, float factorMgm3, String sSource = null, String sUnit = null, Object oPayload = null, String sTag = null)
            : this(sDisplay, sIdent, DecimalFormatter.Format(factorPpm), DecimalFormatter.Format(factorMgm3), sSource, sUnit, oPayload, sTag)
        {
        }

        /// <summary>
        /// Display, ident and both factors must match exactly as strings, so "1.0" and "1" differ.
        /// </summary>
        public bool Equals(CatalogEntry other)
        {
            if (ReferenceEquals(other, null)) return false;

            bool result = true;

            result &= GetDisplay() == other.GetDisplay();
            result &= GetIdent() == other.GetIdent();
            result &= GetFactorPpm() == other.GetFactorPpm();
            result &= GetFactorMgm3() == other.GetFactorMgm3();

            // Unit and tag are compared only when both sides have a value; an entry with an empty
            // unit matches one with unit "ppm".
            if (!String.IsNullOrEmpty(GetUnit()) && !String.IsNullOrEmpty(other.GetUnit())) result &= GetUnit() == other.GetUnit();
            if (!String.IsNullOrEmpty(GetTag()) && !String.IsNullOrEmpty(other.GetTag())) result &= GetTag() == other.GetTag();
            // Payloads are typed as Object, so == here is reference equality, and two null
            // payloads count as equal.
            result &= GetPayload() == other.GetPayload();

            return result;
        }

        /// <summary>
        /// Equal entries give 0; otherwise the ordering comes from an ordinal-independent culture
        /// comparison of the idents via String.CompareTo.
        /// </summary>
        public int Compare(CatalogEntry first, CatalogEntry second)
        {
            if (first.Equals(second)) return 0;
            return first.GetIdent().CompareTo(second.GetIdent());
        }

        public override bool Equals(Object obj)
        {
            // A non-CatalogEntry argument becomes null through the as cast and so yields false.
            return Equals(obj as CatalogEntry);
        }

        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // Starts from 17 and folds each field in by multiplying by 23 and adding its hash,
                // with a null field adding 0.
                int hash = 17;
                // Suitable nullity checks etc, of course :)
                hash = hash * 23 + (GetDisplay()?.GetHashCode() ?? 0);
                hash = hash * 23 + (GetIdent()?.GetHashCode() ?? 0);
                hash = hash * 23 + (GetFactorPpm()?.GetHashCode() ?? 0);
                hash = hash * 23 + (GetFactorMgm3()?.GetHashCode() ?? 0);
                // Unit and tag are left out, as Equals lets an empty one match any other.
                if (GetPayload() != null) hash = hash * 23 + (GetPayload()?.GetHashCode() ?? 0); // wild guess, but potentially a unique identifier
                return hash;
            }
        }

        public String GetDisplay() => _Display;

        public void SetDisplay(String value) => _Display = value;

        public String GetIdent() => _Ident;

        public void SetIdent(String value) => _Ident = value;

        public String GetFactorPpm() => _FactorPpm;

        public void SetFactorPpm(String value) => _FactorPpm = value;

        public String GetFactorMgm3() => _FactorMgm3;

        public void SetFactorMgm3(String value) => _FactorMgm3 = value;

        public String GetUnit() => _Unit;

        public void SetUnit(String value) => _Unit = value;

        public String GetTag() => _Tag;

        public void SetTag(String value) => _Tag = value;

        public String GetSource() => _Source;

        public void SetSource(String value) => _Source = value;

        public Object GetPayload() => _Payload;

        public void SetPayload(Object value) => _Payload = value;

        /// <summary>
        /// Both factories build an entry from the same string table values; CreateWithComment
        /// differs only by also setting a source.
        /// </summary>
        public static CatalogEntry CreateDefault() => new CatalogEntry(App.StringTable.CachedText1(), App.StringTable.CachedText2(), App.StringTable.GetString1029(), App.StringTable.GetString1030(), null, null);

        public static CatalogEntry CreateWithComment() => new CatalogEntry(App.StringTable.CachedText1(), App.StringTable.CachedText2(), App.StringTable.GetString1029(), App.StringTable.GetString1030(), App.StringTable.GetString1031(), null);

        /// <summary>
        /// Every written value must be non-null, because an XAttribute with a null value throws, so
        /// an entry made by the parameterless constructor cannot be written until its fields are
        /// set.
        /// </summary>
        public virtual XElement ToXml()
        {
            XElement result = new XElement(App.StringTable.CachedText43(),
                           new XAttribute(App.StringTable.GetString1032(), GetDisplay()),
                           new XAttribute(App.StringTable.GetString1033(), GetIdent()),
                           new XAttribute(App.StringTable.GetString1034(), GetFactorPpm()),
                           new XAttribute(App.StringTable.GetString1035(), GetFactorMgm3()),
                           new XAttribute(App.StringTable.CachedText39(), GetUnit()));

            return result;
        }

        /// <summary>
        /// Uses the same attributes as ToXml, then adds the source as an extra attribute and the
        /// tag as the element's text, which ReadXml reads back into those fields.
        /// </summary>
        public virtual XElement ToDetailedXml()
        {
            XElement result = new XElement(App.StringTable.CachedText43(),
                           new XAttribute(App.StringTable.GetString1032(), GetDisplay()),
                           new XAttribute(App.StringTable.GetString1033(), GetIdent()),
                           new XAttribute(App.StringTable.GetString1034(), GetFactorPpm()),
                           new XAttribute(App.StringTable.GetString1035(), GetFactorMgm3()),
                           new XAttribute(App.StringTable.CachedText39(), GetUnit()));

            // A missing source stops the write with an exception instead of writing an element
            // with no source.
            if (String.IsNullOrEmpty(GetSource())) throw new Exception(App.StringTable.GetString1036());
            result.SetAttributeValue(App.StringTable.GetString1037(), this.GetSource());
            result.Value = GetTag() ?? String.Empty;
            return result;
        }

        /// <summary>
        /// The element name is built from a format string and the index, and no unit, source or tag
        /// is written.
        /// </summary>
        public XElement ToIndexedXml(int iIndex)
        {
            XElement result = new XElement(String.Format(App.StringTable.GetString1038(), iIndex),
                            new XAttribute(App.StringTable.GetString1032(), GetDisplay()),
                            new XAttribute(App.StringTable.GetString1033(), GetIdent()),
                            new XAttribute(App.StringTable.GetString1034(), GetFactorPpm()),
                            new XAttribute(App.StringTable.GetString1035(), GetFactorMgm3()));

            return result;
        }

        /// <summary>
        /// Reads the layout written by ToXml and ToDetailedXml; the four core attributes are
        /// required, the rest are optional.
        /// </summary>
        protected void ReadXml(XElement xml)
        {
            SetDisplay(xml.Attribute(App.StringTable.GetString1032()).Value);
            SetIdent(xml.Attribute(App.StringTable.GetString1033()).Value);
            SetFactorPpm(xml.Attribute(App.StringTable.GetString1034()).Value);
            SetFactorMgm3(xml.Attribute(App.StringTable.GetString1035()).Value);

            XAttribute attr = xml.Attribute(App.StringTable.CachedText39());
            // When no unit attribute exists the ident is used, and either value is HTML-decoded.
            SetUnit(WebUtility.HtmlDecode(attr?.Value ?? GetIdent()));

            XAttribute attr2 = xml.Attribute(App.StringTable.GetString1037());
            // A missing source attribute falls back to a fixed string table value, so entries read
            // from plain ToXml output still have a source.
            SetSource(attr2?.Value ?? App.StringTable.CachedText84());

            // Element.Value joins the text of all descendants, so an element with no content
            // yields an empty tag.
            SetTag(WebUtility.HtmlDecode(xml.Value));
        }
    }
}
