/*
 * Turns CSV text into a list of T objects plus a lookup by first-column text. ReadRows splits the
 * text into trimmed cells and drops blank rows. The first row is the header: each T property
 * carrying CsvColumnAttribute is matched to a header cell by its HeaderName, or by its own name
 * when HeaderName is empty. Every later row becomes a new T, its string columns preset to
 * string.Empty and its non-empty cells converted by Parse. A bad cell is logged and left at its
 * default, so no row is ever rejected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace DataTableStruct
{
    /// <summary>
    /// 一张CSV数据表：首行是表头（属性名，或 [CsvColumn] 的 HeaderName），之后每行一条数据。
    /// GetObject 按第一列的值查找，同值的行取第一行。
    /// </summary>
    public class CsvTable<T> where T : Data, new()
    {
        private List<T> mObjects = new List<T>();
        /// <summary>
        /// Keys are the first cell's text exactly as read, so a row keyed "007" is not found by
        /// GetObject(7), which looks up "7".
        /// </summary>
        private Dictionary<string, T> mKeys = new Dictionary<string, T>();

        /// <summary>
        /// Returns the stored list itself, not a copy.
        /// </summary>
        public List<T> Objects { get { return mObjects; } }

        public T this[int index] { get { return mObjects[index]; } }

        public T GetObject(int id)
        {
            return GetObject(id.ToString());
        }

        public T GetObject(string key)
        {
            T obj;
            // The null check matters because Dictionary.TryGetValue throws on a null key; a
            // missing key just gives null.
            if (key != null && mKeys.TryGetValue(key, out obj))
                return obj;
            return null;
        }

        public CsvTable()
        {
        }

        /// <summary>已读好的行组成的表（不按键查找）</summary>
        public CsvTable(List<T> objects)
        {
            // The list is kept as given and the key map stays empty, so GetObject returns null for
            // every key on such a table.
            mObjects = objects;
        }

        /// <summary>读入一张CSV表，name 只用于报错</summary>
        public CsvTable(string name, string text)
        {
            List<List<string>> rows = ReadRows(text);
            if (rows.Count == 0)
                return;

            List<string> header = rows[0];
            PropertyInfo[] columns = new PropertyInfo[header.Count];
            CsvColumnAttribute[] attributes = new CsvColumnAttribute[header.Count];
            // Collects every attributed string property, whether or not the header has its column,
            // so each one reads string.Empty instead of null.
            List<PropertyInfo> strings = new List<PropertyInfo>();
            foreach (PropertyInfo property in typeof(T).GetProperties())
            {
                CsvColumnAttribute attribute = (CsvColumnAttribute)Attribute.GetCustomAttribute(property, typeof(CsvColumnAttribute));
                if (attribute == null)
                    continue;
                if (property.PropertyType == typeof(string))
                    strings.Add(property);
                int index = header.IndexOf(string.IsNullOrEmpty(attribute.HeaderName) ? property.Name : attribute.HeaderName);
                if (index >= 0)
                {
                    columns[index] = property;
                    attributes[index] = attribute;
                }
            }
            for (int i = 0; i < header.Count; i++)
            {
                // A header cell with no matching property only warns; that column is then skipped
                // on every row.
                if (columns[i] == null)
                    Debug.LogWarning("CsvData/" + name + ": column " + header[i] + " is not a field of " + typeof(T).Name);
            }

            for (int r = 1; r < rows.Count; r++)
            {
                List<string> row = rows[r];
                T obj = new T();
                foreach (PropertyInfo property in strings)
                    property.SetValue(obj, string.Empty, null);

                // A row shorter than the header leaves the missing columns at their defaults;
                // cells past the header are ignored.
                for (int i = 0; i < header.Count && i < row.Count; i++)
                {
                    // Empty cells are never parsed, so they keep 0, false or string.Empty and get
                    // no PathPrefix.
                    if (columns[i] == null || row[i].Length == 0)
                        continue;
                    object value = Parse(columns[i].PropertyType, attributes[i], row[i]);
                    if (value == null)
                        Debug.LogError("CsvData/" + name + " line " + (r + 1) + ": " + header[i] + " = " + row[i] + " is not a " + columns[i].PropertyType.Name);
                    else
                        columns[i].SetValue(obj, value, null);
                }

                mObjects.Add(obj);
                // Only the first row with a given first cell is indexed; later duplicates are
                // reachable only through Objects and the indexer.
                if (row.Count > 0 && !mKeys.ContainsKey(row[0]))
                    mKeys.Add(row[0], obj);
            }
        }

        /// <summary>把一格文字转成属性的类型，转不了返回 null</summary>
        private static object Parse(Type type, CsvColumnAttribute attribute, string cell)
        {
            if (type == typeof(string))
            {
                if (attribute.IsResource)//Resources 下的路径，Resources.Load 不带扩展名
                {
                    // The extension is dropped only when the last dot comes after the last slash:
                    // "Hero/Knight.prefab" becomes "Hero/Knight", while "a.b/Knight" and "Knight"
                    // stay as they are.
                    int dot = cell.LastIndexOf('.');
                    if (dot > cell.LastIndexOf('/'))
                        cell = cell.Substring(0, dot);
                }
                return attribute.PathPrefix + cell;
            }
            if (type == typeof(int))
            {
                int i;
                // Invariant culture with Integer style accepts surrounding spaces and a sign;
                // "1.5" fails.
                return int.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? (object)i : null;
            }
            if (type == typeof(float))
            {
                float f;
                return float.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? (object)f : null;
            }
            if (type == typeof(bool))
            {
                // Only 1/0 and true/false in any letter case are accepted; anything else, such as
                // "yes", is reported as bad.
                if (cell == "1" || cell.Equals("true", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (cell == "0" || cell.Equals("false", StringComparison.OrdinalIgnoreCase))
                    return false;
                return null;
            }
            // For any other property type, every non-empty cell in that column fails.
            return null;
        }

        /// <summary>按CSV规则拆行拆格：逗号分格，双引号内可含逗号、换行，"" 为一个引号</summary>
        private static List<List<string>> ReadRows(string text)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            // Example: a,"b,""c""" followed by a line break gives one row [a, b,"c"]; the empty
            // row after the final break is dropped.
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"')
                        cell.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                        cell.Append(text[++i]);
                    else
                        quoted = false;
                }
                else if (c == '"')
                    quoted = true;
                else if (c == ',')
                {
                    row.Add(cell.ToString().Trim());
                    cell.Length = 0;
                }
                else if (c == '\n' || c == '\r')
                {
                    // \r\n counts as a single break.
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        i++;
                    EndRow(rows, ref row, cell);
                }
                else if (c != '\uFEFF')
                    cell.Append(c);
            }
            EndRow(rows, ref row, cell);
            return rows;
        }

        /// <summary>
        /// Takes row by ref so the caller goes on with a fresh list instead of appending to the one
        /// just stored.
        /// </summary>
        private static void EndRow(List<List<string>> rows, ref List<string> row, StringBuilder cell)
        {
            row.Add(cell.ToString().Trim());
            cell.Length = 0;
            // Rows whose cells are all empty, such as blank lines or ",,,", are dropped.
            if (row.Exists(s => s.Length > 0))
                rows.Add(row);
            row = new List<string>();
        }
    }
}
