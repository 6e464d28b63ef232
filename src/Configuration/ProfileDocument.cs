/*
 * Holds one XML profile: it parses the text into named sections, variables, items and parameter
 * lists, and applies the profile's items to a device. Text comes in from a constructor,
 * LoadFromText or ApplyFile and goes through LoadDocument, which fills the properties the other
 * methods read. Loading must come first: FindElement, ApplyEntries, the Read methods and
 * VerifyName all depend on Items, RootElement or Name set by it. ResolveValue and SaveDocument
 * read and write profile text in an entry store under one category and tie it to a stored entry
 * through Key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using App;
using App.Diagnostics;
using App.Imaging;
using App.Shared;
using Core;
using Resources;

namespace Configuration
{
    public class ProfileDocument
    {
        /// <summary>
        /// Uses a pattern stored under variableName, normally set from the string section in
        /// LoadDocument. Regex.IsMatch is unanchored, so the pattern matches anywhere in text
        /// unless it carries its own anchors.
        /// </summary>
        public bool MatchesPattern(string text, string variableName)
        {
            string pattern = (string)StringVariables.GetValue(variableName);
            return Regex.IsMatch(text, pattern);
        }

        /// <summary>
        /// Searches the store by name with only the category filter set and returns the content of
        /// the first hit. If several entries match, the store's result order decides which one
        /// wins. No match at all throws an exception that names the missing entry.
        /// </summary>
        public static string ResolveValue(string name)
        {
            EntryStore store = StoreFactory.StoreFactory.Create();
            string category = StringTable.oxd();
            IReadOnlyList<SearchEntry> entries = store.Search(name, null, null, null, null, null, category, null, null);
            string message;
            if (entries.Count == 0)
            {
                message = StringTable.oxe() + name + StringTable.CachedText191();
                throw new Exception(message);
            }

            return entries[0].Content();
        }

        /// <summary>
        /// Key is set before parsing, so it already holds the new name even if LoadFromText throws
        /// on bad XML.
        /// </summary>
        public void ApplyFile(string name)
        {
            string content = ResolveValue(name);
            Key = name;
            LoadFromText(content);
        }

        /// <summary>
        /// Looks up the profile (with DefaultName as the fallback argument), loads its file, then
        /// checks the Name read from the loaded document. On a mismatch the profile stays loaded
        /// and the exception names both the found and the expected names.
        /// </summary>
        public void ValidateAgainst(string name, string expectedName)
        {
            FilterResult result = ProfileStore.FindOrDefault(name, DefaultName);
            string fileName = result.FileName();
            ApplyFile(fileName);
            if (expectedName != Name) throw new Exception(StringTable.oxf() + Name + StringTable.oxg() + expectedName + StringTable.CachedText191());
        }

        /// <summary>
        /// Key is assigned before the empty check, so a rejected null or empty key still replaces
        /// the previous Key.
        /// </summary>
        public void SaveDocument(string key, XDocument document)
        {
            Key = key;
            if (string.IsNullOrEmpty(Key)) throw new Exception(StringTable.owe());
            EntryStore store = StoreFactory.StoreFactory.Create();
            SearchEntry entry = new SearchEntry();
            entry.SetKey(Key);
            entry.SetOwner(DefaultName);
            entry.SetKind(StringTable.oxh());
            entry.SetAuthor(ProfileStore.CurrentAuthor());
            entry.SetCategory(StringTable.oxd());
            // The serialized XML goes through one string replacement before it is stored as the
            // entry content.
            string content = document.ToString();
            content = content.Replace(StringTable.CachedText249(), StringTable.oxi());
            entry.SetContent(content);
            store.Save(entry);
        }

        /// <summary>
        /// Linear scan of Items that returns the first element whose name attribute equals name, or
        /// null. Every item must carry that attribute, since reading Value from a missing attribute
        /// throws a NullReferenceException.
        /// </summary>
        public XElement FindElement(string name)
        {
            foreach (XElement element in Items)
            {
                string elementName = element.Attribute(StringTable.CachedText39()).Value;
                if (name != elementName) continue;
                return element;
            }

            return null;
        }

        /// <summary>
        /// Accepts only entries whose extension equals their XML extension. It finds the item
        /// element named by the entry's base name and has XmlMerger merge that element into the
        /// entry's payload text. The merged text is written back with SetPayload, so the caller's
        /// entry holds the new payload.
        /// </summary>
        public void UpdateEntry(ref ItemState entry)
        {
            if (entry.Extension() != entry.XmlExtension()) throw new Exception(StringTable.ouh() + entry.XmlExtension());
            XElement element = FindElement(entry.BaseName());
            if (element == null) throw new Exception(StringTable.oui() + entry.BaseName() + StringTable.ouj());
            string content = entry.Payload();
            XmlMerger.Merge(ref content, element);
            entry.SetPayload(content);
        }
        
        /// <summary>
        /// Reloads the device memory map before the lookups. In strict mode a name missing from the
        /// profile or from the memory map throws; otherwise that name is skipped. Item elements
        /// without child elements are skipped in both modes.
        /// </summary>
        public List<string> ApplyEntries(DeviceClient device, IReadOnlyList<string> names, bool strict = true)
        {
            device.GetMemoryMap().Load();
            List<string> applied = new List<string>();
            foreach (string name in names)
            {
                XElement element = FindElement(name);
                if (element == null)
                {
                    if (strict) throw new Exception(StringTable.GetString1012() + name + StringTable.ouk());
                }
                else
                {
                    ItemState entry = device.GetMemoryMap().FindItem(name);
                    if (entry == null)
                    {
                        if (strict) throw new Exception(StringTable.GetString1012() + name + StringTable.oul());
                    }
                    else if (element.HasElements)
                    {
                        // Download refreshes the payload before the merge, and only a payload that
                        // the merge actually changed is uploaded. The returned list therefore
                        // holds just the names that were uploaded, in input order.
                        entry.Download();
                        this.UpdateEntry(ref entry);
                        if (entry.HasPayloadChanged())
                        {
                            entry.Upload();
                            applied.Add(name);
                        }
                    }
                }
            }

            return applied;
        }

        /// <summary>
        /// Collects every item's name attribute and applies them in non-strict mode, so items the
        /// memory map lacks are skipped quietly.
        /// </summary>
        public List<string> ApplyAll(DeviceClient device)
        {
            List<string> names = new List<string>();
            foreach (XElement element in Items)
            {
                string name = element.Attribute(StringTable.CachedText39()).Value;
                names.Add(name);
            }

            return this.ApplyEntries(device, names, false);
        }

        /// <summary>
        /// Throws if the root section or the requested child element is absent. The element text is
        /// split on semicolons with no trimming, and the method returns true on the first piece
        /// found in variants. For example "A;B" against {"B"} returns true, while "A; B" yields "
        /// B" and does not match. Empty text gives one empty piece.
        /// </summary>
        public bool ContainsAnyVariant(IReadOnlyCollection<string> variants, string elementName = "variant")
        {
            if (RootElement == null) throw new Exception(StringTable.oxj());
            XElement element = RootElement.Element(elementName);
            if (element == null) throw new Exception(StringTable.oxk() + elementName + StringTable.oxl());
            List<string> values = element.Value.Split(';').ToList();
            foreach (string value in values)
            {
                if (variants.Contains(value)) return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the child element's text under RootElement, stores it in the device session as
        /// hardware, and returns it. It throws when RootElement or the child element is missing.
        /// </summary>
        public string ReadHardware(DeviceClient device, string elementName = "hardware")
        {
            if (RootElement == null) throw new Exception(StringTable.oxj());
            XElement element = RootElement.Element(elementName);
            if (element == null) throw new Exception(StringTable.oxk() + elementName + StringTable.oxl());
            string value = element.Value;
            device.GetSession().SetHardware(value);
            return value;
        }

        /// <summary>
        /// Same path as ReadHardware, but the text is stored in the session as the variant.
        /// </summary>
        public string ReadVariant(DeviceClient device, string elementName = "variant")
        {
            if (RootElement == null) throw new Exception(StringTable.oxj());
            XElement element = RootElement.Element(elementName);
            if (element == null) throw new Exception(StringTable.oxk() + elementName + StringTable.oxl());
            string value = element.Value;
            device.GetSession().SetVariant(value);
            return value;
        }

        /// <summary>
        /// Same path as ReadHardware, but the text is stored in the session as the accident value.
        /// The default element name is "aciident".
        /// </summary>
        public string ReadAccident(DeviceClient device, string elementName = "aciident")
        {
            if (RootElement == null) throw new Exception(StringTable.oxj());
            XElement element = RootElement.Element(elementName);
            if (element == null) throw new Exception(StringTable.oxk() + elementName + StringTable.oxl());
            string value = element.Value;
            device.GetSession().SetAccident(value);
            return value;
        }

        /// <summary>
        /// Throws only when RootElement is null. A missing child element gives false instead of an
        /// exception.
        /// </summary>
        public bool HasAccident(string elementName = "aciident")
        {
            if (RootElement == null) throw new Exception(StringTable.oxj());
            XElement element = RootElement.Element(elementName);
            return element != null;
        }

        /// <summary>
        /// The first parameter with that name in the named list serves as a template for the unit
        /// and the minimum and maximum text. The new parameter is added to the list even when
        /// RangeChecker.InRange rejects the value; it is then flagged Invalid. For example, min
        /// "0", max "100" and value 150 add an Invalid parameter. A missing list or name, or
        /// unparsable bounds, are rethrown as one exception that names the list and the parameter,
        /// with the cause as its inner exception.
        /// </summary>
        public Parameter AddLongParameter(string listName, string parameterName, long value)
        {
            try
            {
                ParameterList list = Parameters.Find(listName);
                Parameter template = list.WithName(parameterName).First();
                long minimum = long.Parse(template.Minimum());
                long maximum = long.Parse(template.Maximum());
                ParameterFlags flags = RangeChecker.InRange(value, minimum, maximum) ? ParameterFlags.None : ParameterFlags.Invalid;
                Parameter parameter = new Parameter(template.Name(), value, template.Unit(), minimum, maximum, flags);
                list.Add(parameter);
                return parameter;
            }
            catch (Exception exception)
            {
                string message = StringTable.oxm() + listName + StringTable.oxn() + parameterName;
                throw new Exception(message, exception);
            }
        }

        /// <summary>
        /// Same steps as AddLongParameter, with the bounds parsed by double.Parse, which follows
        /// the current culture's number format.
        /// </summary>
        public Parameter AddDoubleParameter(string listName, string parameterName, double value)
        {
            try
            {
                ParameterList list = Parameters.Find(listName);
                Parameter template = list.WithName(parameterName).First();
                double minimum = double.Parse(template.Minimum());
                double maximum = double.Parse(template.Maximum());
                ParameterFlags flags = RangeChecker.InRange(value, minimum, maximum) ? ParameterFlags.None : ParameterFlags.Invalid;
                Parameter parameter = new Parameter(template.Name(), value, template.Unit(), minimum, maximum, flags);
                list.Add(parameter);
                return parameter;
            }
            catch (Exception exception)
            {
                string message = StringTable.oxm() + listName + StringTable.oxn() + parameterName;
                throw new Exception(message, exception);
            }
        }

        /// <summary>
        /// The bounds are parsed with BoolConverter, and failures are wrapped like the other Add
        /// methods.
        /// </summary>
        public Parameter AddBoolParameter(string listName, string parameterName, bool value)
        {
            try
            {
                ParameterList list = Parameters.Find(listName);
                Parameter template = list.WithName(parameterName).First();
                bool minimum = BoolConverter.Parse(template.Minimum());
                bool maximum = BoolConverter.Parse(template.Maximum());
                bool valid = true;
                valid &= value == minimum;
                valid &= value == maximum;
                ParameterFlags flags = valid ? ParameterFlags.None : ParameterFlags.Invalid;
                Parameter parameter = new Parameter(template.Name(), value, template.Unit(), minimum, maximum, flags);
                list.Add(parameter);
                return parameter;
            }
            catch (Exception exception)
            {
                string message = StringTable.oxm() + listName + StringTable.oxn() + parameterName;
                throw new Exception(message, exception);
            }
        }

        /// <summary>
        /// No bounds are read here: validity comes from the caller and only the template's name and
        /// unit are used.
        /// </summary>
        public Parameter AddStringParameter(string listName, string parameterName, string value, bool valid)
        {
            try
            {
                ParameterList list = Parameters.Find(listName);
                Parameter template = list.WithName(parameterName).First();
                ParameterFlags flags = valid ? ParameterFlags.None : ParameterFlags.Invalid;
                Parameter parameter = new Parameter(template.Name(), value, template.Unit(), flags);
                list.Add(parameter);
                return parameter;
            }
            catch (Exception exception)
            {
                string message = StringTable.oxm() + listName + StringTable.oxn() + parameterName;
                throw new Exception(message, exception);
            }
        }

        public void LoadFromText(string text)
        {
            XDocument document = XDocument.Parse(text);
            this.LoadDocument(document);
        }

        public void LoadDocument(XDocument document)
        {
            // Both properties get their own deep copy, so IsModified is false right after a load.
            // SourceElement, TargetElement, DetailElement and RootElement below point into the
            // passed document, not into these copies.
            OriginalDocument = new XDocument(document);
            CurrentDocument = new XDocument(document);
            XElement root = document.Root;
            // The name element is required: if it is missing, reading Value throws before any
            // section is loaded.
            Name = root.Element(StringTable.ngx()).Value;
            SourceElement = root.Element(StringTable.oxo());
            TargetElement = root.Element(StringTable.oxp());
            DetailElement = root.Element(StringTable.oxq());
            RootElement = root.Element(StringTable.oup());
            this.LoadHeader(root);
            XElement stringSection = root.Element(StringTable.oxr());
            IEnumerable<XElement> stringElements;
            string stringName;
            string stringValue;
            // String and int variables are set one at a time and never cleared, so values from an
            // earlier load remain unless the same name is set again.
            if (stringSection != null)
            {
                stringElements = stringSection.Elements(StringTable.oxs());
                foreach (XElement element in stringElements)
                {
                    stringName = element.Attribute(StringTable.CachedText39()).Value;
                    stringValue = element.Attribute(StringTable.CachedText280()).Value;
                    StringVariables.SetValue(stringName, stringValue);
                }
            }

            XElement intSection = root.Element(StringTable.oxt());
            IEnumerable<XElement> intElements;
            string intName;
            string intText;
            int intValue;
            if (intSection != null)
            {
                intElements = intSection.Elements(StringTable.oxu());
                foreach (XElement element in intElements)
                {
                    intName = element.Attribute(StringTable.CachedText39()).Value;
                    intText = element.Attribute(StringTable.CachedText280()).Value;
                    // int.Parse throws on text that is not an integer and stops the load part way,
                    // leaving the earlier sections already updated.
                    intValue = int.Parse(intText);
                    IntVariables.SetValue(intName, intValue);
                }
            }

            // Each optional section is cleared only when it is present, so a profile without a
            // section keeps the previous load's contents for it.
            XElement linkSection = root.Element(StringTable.our());
            IEnumerable<XElement> linkElements;
            if (linkSection != null)
            {
                linkElements = linkSection.Elements(StringTable.ous());
                Links.Clear();
                foreach (XElement link in linkElements) Links.Add(link);
            }

            XElement lookupElement = root.Element(StringTable.ouq());
            if (lookupElement != null)
            {
                Lookup.Clear();
                Lookup.LoadItems(lookupElement);
            }

            XElement featureElement = root.Element(StringTable.oxv());
            if (featureElement != null)
            {
                Features.Clear();
                Features.LoadItems(featureElement);
            }

            XElement rangeElement = root.Element(StringTable.oxw());
            if (rangeElement != null)
            {
                Ranges.Clear();
                Ranges.LoadItems(rangeElement);
            }

            XElement optionElement = root.Element(StringTable.oxx());
            if (optionElement != null)
            {
                Options.Clear();
                Options.LoadItems(optionElement);
            }

            XElement settingElement = root.Element(StringTable.oxy());
            if (settingElement != null)
            {
                Settings.Clear();
                Settings.LoadItems(settingElement);
            }

            // Elements never returns null, so Items is always cleared and refilled, even with zero
            // items.
            IEnumerable<XElement> itemElements = root.Elements(StringTable.CachedText37());
            if (itemElements != null)
            {
                Items.Clear();
                foreach (XElement item in itemElements) Items.Add(item);
            }

            XElement parameterSection = root.Element(StringTable.nlh());
            IEnumerable<XElement> parameterElements;
            ParameterList parameterList;
            if (parameterSection != null)
            {
                parameterElements = parameterSection.Elements(StringTable.nli());
                Parameters.Clear();
                foreach (XElement element in parameterElements)
                {
                    // Every list is created with the same name and then filled from its element.
                    parameterList = new ParameterList(StringTable.nlj());
                    parameterList.Load(element);
                    Parameters.Add(parameterList);
                }
            }

            XElement flagSection = root.Element(StringTable.oxz());
            if (flagSection != null)
            {
                Flags.Clear();
                foreach (XElement flag in flagSection.Elements(StringTable.CachedText68())) Flags.Add(uint.Parse(flag.Value));
            }
        }

        /// <summary>
        /// When there is no header, Description, Metadata settings and Attributes keep their
        /// previous values. Description lines are joined with Environment.NewLine, and the
        /// separator is added only once Description is non-empty. So lines "", "A", "", "B" give
        /// "A", newline, empty line, "B": only leading empty lines are dropped.
        /// </summary>
        private void LoadHeader(XElement root)
        {
            XElement header = root.Element(StringTable.oya());
            if (header != null)
            {
                IEnumerable<XElement> lines = header.Elements(StringTable.oyb());
                Description = string.Empty;
                foreach (XElement line in lines)
                {
                    if (!string.IsNullOrEmpty(Description)) Description = Description + Environment.NewLine;
                    Description = Description + line.Value;
                }

                IEnumerable<XElement> settingElements = header.Elements(StringTable.CachedText16());
                Metadata.Settings.Clear();
                string settingName;
                string settingValue;
                foreach (XElement setting in settingElements)
                {
                    settingName = setting.Attribute(StringTable.CachedText39()).Value;
                    settingValue = setting.Attribute(StringTable.nlf()).Value;
                    Metadata.SetSetting(settingName, settingValue);
                }

                IEnumerable<XElement> attributeElements = header.Elements(StringTable.oyc());
                // Dictionary.Add throws on a duplicate attribute name, which stops the rest of the
                // header from loading.
                Attributes.Clear();
                foreach (XElement attribute in attributeElements)
                {
                    string attributeName = attribute.Attribute(StringTable.CachedText39()).Value;
                    string attributeValue = attribute.Attribute(StringTable.ovm()).Value;
                    Attributes.Add(attributeName, attributeValue);
                }
            }
        }

        /// <summary>
        /// The fallback profile name, also written as the owner of saved entries.
        /// </summary>
        public static string DefaultName => StringTable.oyd();

        public string Name { get; private set; }

        public string Title { get; private set; }

        /// <summary>
        /// Set by ApplyFile, SaveDocument and SetKey; it names the stored entry this profile
        /// corresponds to.
        /// </summary>
        public string Key { get; private set; }

        public XDocument OriginalDocument { get; private set; }

        /// <summary>
        /// The only document with a public setter; IsModified compares it with OriginalDocument.
        /// </summary>
        public XDocument CurrentDocument { get; set; }

        /// <summary>
        /// Compares the serialized text of both documents, with a null document replaced by the
        /// same string on both sides. Two null documents therefore count as unmodified.
        /// </summary>
        public bool IsModified => (OriginalDocument?.ToString() ?? StringTable.CachedText84()) != (CurrentDocument?.ToString() ?? StringTable.CachedText84());

        public string Description { get; private set; }

        public ConfigModels.SettingGroup Metadata { get; private set; } = new ConfigModels.SettingGroup();

        public Dictionary<string, string> Attributes { get; private set; } = new Dictionary<string, string>();

        public ParameterCollection Parameters { get; private set; } = new ParameterCollection();

        /// <summary>
        /// Holds named string values; MatchesPattern reads from it.
        /// </summary>
        public LogSink StringVariables { get; private set; } = new LogSink();

        /// <summary>
        /// Holds named integers from the int section.
        /// </summary>
        public LogSink IntVariables { get; private set; } = new LogSink();

        public XElement SourceElement { get; private set; }

        public XElement TargetElement { get; private set; }

        public XElement DetailElement { get; private set; }

        /// <summary>
        /// The section that ContainsAnyVariant, HasAccident and the Read methods look in; null when
        /// the profile has none.
        /// </summary>
        public XElement RootElement { get; private set; }

        /// <summary>
        /// Item elements matched by name in FindElement and applied to a device by ApplyEntries.
        /// </summary>
        public Collection<XElement> Items { get; private set; } = new Collection<XElement>();

        public Collection<XElement> Links { get; private set; } = new Collection<XElement>();

        public ItemList Lookup { get; private set; } = new ItemList();

        public Collection<uint> Flags { get; private set; } = new Collection<uint>();

        public FeatureSet Features { get; private set; } = new FeatureSet();

        public RangeSet Ranges { get; private set; } = new RangeSet();

        public OptionSet Options { get; private set; } = new OptionSet();

        public ThresholdList Settings { get; private set; } = new ThresholdList();

        public ProfileDocument()
        {
        }

        public ProfileDocument(string text)
        {
            LoadFromText(text);
        }

        /// <summary>
        /// Reparses the other profile's original text, so edits made through its CurrentDocument
        /// are not carried over. The other profile must already have been loaded, otherwise
        /// OriginalDocument is null.
        /// </summary>
        public ProfileDocument(ProfileDocument other)
        {
            LoadFromText(other.OriginalDocument.ToString());
        }

        public void SetKey(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Each incoming list is copied with the ParameterList copy constructor before it is added.
        /// </summary>
        public void ReplaceParameters(ParameterCollection parameters)
        {
            Parameters.Clear();
            foreach (ParameterList list in parameters) Parameters.Add(new ParameterList(list));
        }

        /// <summary>
        /// Returns null when the profile has no source element; otherwise XPathHelper selects text
        /// under that element.
        /// </summary>
        public string GetSourceValue(string path)
        {
            if (SourceElement == null) return null;

            return XPathHelper.SelectText(SourceElement, path);
        }

        /// <summary>
        /// Throws when no name has been loaded, returns silently on an exact match, and otherwise
        /// throws with both the requested and the loaded names.
        /// </summary>
        public void VerifyName(string name)
        {
            if (string.IsNullOrEmpty(Name)) throw new Exception(StringTable.otx());
            if (Name == name) return;
            string message = StringTable.oty() + name + StringTable.otz() + Name + StringTable.CachedText191();
            throw new Exception(message);
        }
    }
}
