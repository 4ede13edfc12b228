using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ObviZa.SynchronizationService.Data
{
    /// <summary>
    /// Writes an indented text dump of an object graph by reflection, with two spaces per level.
    /// </summary>
    public class ObjectDumper
    {
        // IMPLEMENTATION ----------------------------------------------------------------
        private ObjectDumper(TextWriter textWriter, int depth)
        {
            VisitedElements = new List<object>();
            TextWriter = textWriter;
            Depth = depth;
        }

        // INSTANCE PROPERTIES -----------------------------------------------------------
        protected virtual TextWriter TextWriter { get; set; }
        protected virtual int Depth { get; set; }
        protected virtual List<object> VisitedElements { get; set; }

        // STATIC METHODS ----------------------------------------------------------------
        public static void Write(object element, TextWriter textWriter)
        {
            Write(element, textWriter, 0);
        }

        /// <summary>
        /// Depth limits how far members are expanded. With depth 0 the root and its direct members
        /// are written, but the members' own members are not. element must not be null, since its
        /// type name is read first.
        /// </summary>
        public static void Write(object element, TextWriter textWriter, int depth)
        {
            ObjectDumper objectDumper = new ObjectDumper(textWriter, depth);
            objectDumper.WriteObject(element);
        }

        // INSTANCE METHODS --------------------------------------------------------------
        protected virtual void WriteObject(object element)
        {
            WriteObject(0, element.GetType().Name, element);
        }

        protected void WriteObject(int level, string elementName, object element)
        {
            // Write information about this object - its name and type
            WriteObjectDescription(level, elementName, element);

            // If the element is null, doesn't make sense to
            // carry on with any further diagnostics, since
            // there is no type information available.
            if (element == null || level > Depth) return;

            // Guard against circular references and write
            // indication of that here.
            if (IsCircularReference(level, element)) return;

            // Stop iterating if it is not a complex object
            if (element == null || element is ValueType || element is string)
                return;

            // Determine member info type to inspect
            Type elementType = element.GetType();
            // Only public instance members are inspected. Methods and events are dropped later by
            // the field/property check.
            MemberInfo[] fieldsAndProperties = elementType.GetMembers(BindingFlags.Public | BindingFlags.Instance);

            // If the element is IEnumerable, only take the members
            // declared in its own type
            if (element is IEnumerable)
            {
                // Collections show only members declared on their own runtime type, and then their
                // items. Inherited members are dropped.
                fieldsAndProperties = fieldsAndProperties.Where(mi => mi.DeclaringType == elementType).ToArray();
            }

            // Iterate through the members
            foreach (MemberInfo memberInfo in fieldsAndProperties)
            {
                // Skip MemberInfo if it isn't Field or Property
                bool isFieldOrProperty = false;
                object value = null;
                if (memberInfo is FieldInfo)
                {
                    FieldInfo fi = (FieldInfo)memberInfo;
                    value = fi.GetValue(element);
                    isFieldOrProperty = true;
                }
                else if (memberInfo is PropertyInfo)
                {
                    PropertyInfo pi = (PropertyInfo)memberInfo;
                    // Indexers need arguments, so reading them without any throws this exception,
                    // and they are skipped. Exceptions from other getters propagate.
                    try
                    {
                        value = pi.GetValue(element, null);
                        isFieldOrProperty = true;
                    }
                    catch (TargetParameterCountException)
                    {
                        // Skip this information
                        isFieldOrProperty = false;
                    }
                }
                if (isFieldOrProperty)
                {
                    WriteObject(level + 1, memberInfo.Name, value);
                }
            }

            // If element is an Array or IEnumerable, also write those elements
            if (element is IEnumerable)
            {
                int index = 0;
                foreach (object value in ((IEnumerable)element))
                {
                    // Items are named after the container plus their position, e.g. Items[0],
                    // Items[1].
                    StringBuilder elementNameBuilder = new StringBuilder();
                    elementNameBuilder.Append(elementName);
                    elementNameBuilder.Append('[');
                    elementNameBuilder.Append(index++);
                    elementNameBuilder.Append(']');

                    WriteObject(level + 1, elementNameBuilder.ToString(), value);
                }
            }
        }

        /// <summary>
        /// Collections print their count, e.g. "Items[3] : ICollection". Other enumerables print no
        /// count, and strings print their text.
        /// </summary>
        protected virtual void WriteObjectDescription(int level, string elementName, object element)
        {
            WriteIndentation(level);
            TextWriter.Write(elementName);
            if (element == null)
            {
                TextWriter.Write(": null");
            }
            else if (element is ICollection)
            {
                TextWriter.Write("[");
                TextWriter.Write(((ICollection)element).Count);
                TextWriter.Write("] : ICollection");
            }
            else if (element is IEnumerable && !(element is string))
            {
                TextWriter.Write("[] : IEnumerable");
            }
            else
            {
                TextWriter.Write(": ");
                TextWriter.Write(element.ToString());
            }
            TextWriter.WriteLine();
        }

        /// <summary>
        /// Value types and strings are never tracked. An object is reported as circular if it was
        /// seen anywhere earlier in this dump, not only among its ancestors. List.Contains uses
        /// Equals, so distinct but equal objects also count as seen.
        /// </summary>
        protected bool IsCircularReference(int level, object element)
        {
            // Stop iterating if it is not a complex object
            if (element == null || element is ValueType || element is string)
                return false;

            // Stop writing this branch if circular reference detected
            if (VisitedElements.Contains(element))
            {
                WriteIndentation(level + 1);
                TextWriter.Write("(Circular reference prevented)");
                TextWriter.WriteLine();
                return true;
            }
            VisitedElements.Add(element);
            return false;
        }

        protected virtual void WriteIndentation(int level)
        {
            for (int i = 0; i < level; ++i)
                TextWriter.Write("  ");
        }
    }
}
