/*
 * Builds a list of new T objects from an XML text asset under Resources, by reflection: each
 * element child of the root becomes one item, and each of its attributes sets the property of T
 * with the same name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// One record for each element under the root of a Resources XML file; attributes are named as
    /// the properties of T.
    /// </summary>
    public static List<T> LoadXML<T>(string path) where T : new()
    {
        List<T> list = new List<T>();
        TextAsset asset = Resources.Load<TextAsset>(path);
        // A missing asset is logged and gives an empty list rather than an exception.
        if (asset == null)
        {
            Debug.LogError("No xml " + path);
            return list;
        }
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(asset.text);
        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
            if (node.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            T item = new T();
            foreach (XmlAttribute attr in node.Attributes)
            {
                PropertyInfo prop = typeof(T).GetProperty(attr.Name);
                // An attribute with no writable property of that exact name is skipped, so that
                // property keeps the value from the constructor.
                if (prop == null || !prop.CanWrite)
                {
                    continue;
                }
                Type type = prop.PropertyType;
                // An enum is parsed from its member name; other types use the invariant culture,
                // so "1.5" reads as 1.5 on any device locale.
                object value = type.IsEnum ? Enum.Parse(type, attr.Value)
                    : Convert.ChangeType(attr.Value, type, CultureInfo.InvariantCulture);
                prop.SetValue(item, value, null);
            }
            list.Add(item);
        }
        return list;
    }
}
