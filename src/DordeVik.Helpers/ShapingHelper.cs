using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace DordeVik.Helpers;

/// <summary>
/// Provides functionality for selectively shaping objects by returning only requested fields.
/// This is particularly useful for field selection in API responses or reducing payload size.
/// Supports both simple field selection and nested object shaping with ExpandoObject results.
/// </summary>
public class ShapingHelper
{
    /// <summary>
    /// Retrieves a shaped version of the input object, containing only the fields specified in the fields parameter.
    /// Supports nested field selection using dot notation and handles complex object hierarchies.
    /// </summary>
    /// <typeparam name="TParameter">The type of the input entity to be shaped.</typeparam>
    /// <param name="entity">The entity object to be shaped.</param>
    /// <param name="fields">
    /// A comma-separated string of fields to be included in the shaped object.
    /// Supports nested properties using dot notation (e.g., "ProductCount" or "Category.Name").
    /// Property names should match the entity properties (case-insensitive).
    /// If null or empty, returns the original entity unchanged.
    /// </param>
    /// <returns>
    /// An ExpandoObject containing only the requested fields:
    /// - Simple properties: Added with their values
    /// - Nested properties: Added as nested ExpandoObjects
    /// </returns>
    /// <example>
    /// <code>
    /// // Single field selection
    /// var result = GetShapedObject(product, "ProductId");
    /// // Result: { ProductId = 123 }
    /// 
    /// // Multiple fields selection
    /// var result = GetShapedObject(product, "Name, Description");
    /// // Result: { Name = "Product Name", Description = "Product Description" }
    /// 
    /// // Nested field selection
    /// var result = GetShapedObject(dto, "ProductCount, Category.Name");
    /// // Result: { ProductCount = 5, Category = { Name = "Electronics" } }
    /// </code>
    /// </example>
    public static object GetShapedObject<TParameter>(TParameter entity, string fields)
    {
        // Null or empty returns the entity itself, not an ExpandoObject, so callers can get either
        // type back.
        if (string.IsNullOrEmpty(fields))
        {
            return entity;
        }

        // Only tabs, carriage returns and spaces are removed. A "\n" stays in the name, so that
        // name matches no property and is dropped.
        Regex rgxSpace = new Regex(@"[\t\r ]");

        fields = rgxSpace.Replace(fields, string.Empty);

        // Text made only of spaces becomes empty here, so the tree is null and the entity comes
        // back unshaped.
        return GetShapedData(entity, GetPropertyTree(fields));
    }

    /// <summary>
    /// Recursively processes the property hierarchy to build a shaped object containing only requested fields.
    /// Handles both simple properties and nested object properties through recursive calls.
    /// </summary>
    /// <typeparam name="TParameter">The type of the entity being processed.</typeparam>
    /// <param name="entity">The entity object to extract values from.</param>
    /// <param name="requestedFields">
    /// The parsed property tree containing field names and any nested requirements.
    /// Each Property item may have additional Properties for nested object access.
    /// </param>
    /// <returns>
    /// An ExpandoObject containing the requested fields and their values.
    /// For nested properties, contains nested ExpandoObjects.
    /// </returns>
    /// <remarks>
    /// The method uses reflection to access properties dynamically:
    /// - BindingFlags.IgnoreCase: Allows case-insensitive property matching
    /// - BindingFlags.Instance: Only accesses instance properties
    /// - BindingFlags.Public: Only accesses public properties
    /// 
    /// Nested processing handles both:
    /// - Object references (recursive shaping for complex objects)
    /// - Primitive values (returned directly)
    /// </remarks>
    private static object GetShapedData<TParameter>(TParameter entity, List<Property> requestedFields)
    {
        // An empty tree also returns the entity unchanged. This is what happens for "category.",
        // whose part after the dot is empty.
        if (requestedFields == null || requestedFields.Count == 0)
        {
            return entity;
        }

        // Keys take the casing declared on the property, not the requested casing. "productid" is
        // added as ProductId.
        IDictionary<string, object> shapedObject = new ExpandoObject();

        foreach (Property requestedProperty in requestedFields)
        {
            if (requestedProperty.Properties != null)
            {
                // Handle nested object properties (e.g., Category.Name)
                // This creates nested ExpandoObjects for complex property navigation
                PropertyInfo propertyInfo = entity?.GetType()?.GetProperty(requestedProperty.Name, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                // When the nested value is null, it is shaped into an empty object.
                // "Category.Name" with a null Category gives Category = { }.
                object nestedObject = propertyInfo?.GetValue(entity, null);

                if (propertyInfo != null && !shapedObject.ContainsKey(propertyInfo.Name))
                {
                    // Recursively shape the nested object with its sub-properties
                    shapedObject.Add(propertyInfo.Name, GetShapedData(nestedObject, requestedProperty.Properties));
                }
            }
            else
            {
                // Handle simple properties and objects to be handled as a whole (e.g., ProductId, CategoryName)
                PropertyInfo propertyInfo = entity?.GetType()?.GetProperty(requestedProperty.Name, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                // A name that matches no property adds no key and causes no error.
                object fieldValue = propertyInfo?.GetValue(entity, null);

                if (propertyInfo != null && !shapedObject.ContainsKey(propertyInfo.Name))
                {
                    shapedObject.Add(propertyInfo.Name, fieldValue);
                }
            }
        }
        return shapedObject;
    }

    /// <summary>
    /// Parses a comma-separated field string into a hierarchical property tree structure.
    /// Supports nested properties and member access using dot notation and parentheses.
    /// </summary>
    /// <param name="fields">
    /// Comma-separated field list, potentially with nested properties or member access.
    /// Examples: "ProductId,Name", "Category.Name", "Videos(Title,Size)", "Tracks.Text"
    /// </param>
    /// <returns>
    /// A list of Property objects representing the parsed field hierarchy.
    /// Each Property may have a Properties list for nested fields or member access.
    /// </returns>
    /// <remarks>
    /// Supports several field selection patterns:
    /// - Simple fields: "ProductId,Name"
    /// - Nested objects: "Category.Name" (navigates into Category object)
    /// - Member lists: "Videos(Title,Size)" (specific members of a property)
    /// - Combined patterns: "Category.Tracks(Id,Text)" (nested navigation with member selection)
    /// 
    /// The method handles complex parsing including:
    /// - Case-insensitive field matching
    /// - Duplicate field detection and error handling
    /// - Nested property merging for fields accessed together
    /// </remarks>
    /// <exception cref="Exception">
    /// Thrown when duplicate fields are detected or when parsing encounters invalid format:
    /// - "field is duplicated" - when the same field appears multiple times
    /// - "Invalid format, each property can have only one list of members requested" - when multiple member lists are specified
    /// </exception>
    private static List<Property> GetPropertyTree(string fields)
    {
        if (string.IsNullOrEmpty(fields))
        {
            return null;
        }

        // Result list that will contain the parsed property tree
        List<Property> finalFields = new List<Property>();

        // Regular expression to match field patterns - matches field names optionally followed by parenthesized member lists
        Regex rgx = new Regex(@"[^,()]+(\([^()]*\))?");

        // Process each unique field pattern found in the input
        foreach (string field in rgx.Matches(fields).Cast<Match>().Select(m => m.Value).Distinct())
        {
            string lowerCaseField = field.ToLower();  // Normalize to lowercase for case-insensitive comparison

            // Check if field contains nested access (dot) or member selection (parentheses)
            if (lowerCaseField.Contains(".") || lowerCaseField.Contains("("))
            {
                string currField = lowerCaseField;  // Current field name being processed
                string childrenString = "";  // String containing nested fields or member names

                // Parse the field based on its structure
                if (lowerCaseField.Contains("."))
                {
                    // Nested object navigation: "Category.Name" or "Videos.Title"
                    currField = lowerCaseField.Substring(0, lowerCaseField.IndexOf("."));      // "category" or "videos"
                    // Only the first dot splits the text, and the rest recurses. "a.b.c" becomes
                    // a, then b, then c.
                    childrenString = lowerCaseField.Substring(lowerCaseField.IndexOf(".") + 1); // "name" or "title"
                }
                else
                {
                    // Member selection: "Videos(Title,Size)" or "Tracks(Id,Text)"
                    currField = lowerCaseField.Substring(0, lowerCaseField.IndexOf('('));      // "videos" or "tracks"
                    MatchCollection matches = Regex.Matches(lowerCaseField, @"\((.+?)\)");  // Find content in parentheses

                    // The outer regex lets at most one list reach this point. An empty list such
                    // as "videos()" matches nothing here and throws.
                    if (matches?.Count == 1)
                    {
                        // Extract the member list: "title,size" or "id,text"
                        childrenString = matches[0].Value?.Replace("(", string.Empty).Replace(")", string.Empty);
                    }
                    else
                    {
                        throw new Exception("Invalid format, each property can have only one list of members requested.");
                    }
                }

                // Check if this field is already being processed by another field
                Property currentField = finalFields.Where(p => p.Name == currField).FirstOrDefault();

                if (currentField == null)
                {
                    // First time encountering this field - create new property
                    currentField = new Property {Name = currField};
                    finalFields.Add(currentField);
                }
                else if (currentField.Properties == null)
                {
                    // Field exists as atomic parameter (e.g., already included as simple "ProductId")
                    // but now trying to access with nested syntax (e.g., also specified as "ProductId(...)")
                    throw new Exception(currField + " is already in the field list as an atomic parameter");
                }

                // Recursively parse the child fields (nested properties or member list)
                List<Property> childrenFields = GetPropertyTree(childrenString);

                // Properties is null only when the property was just created.
                if (currentField.Properties == null)
                {
                    // No existing child properties - assign directly
                    currentField.Properties = childrenFields;
                }
                else
                {
                    // Merge child properties with existing ones - prevent duplicates
                    foreach (Property item in childrenFields)
                    {
                        // Only direct children are compared. "a.b,a.c" merges into a{b,c}, but
                        // "a.b.c,a.b.d" throws "b is duplicated", as does "A.b,a.b".
                        if (currentField.Properties.Any(p => p.Name == item.Name))
                        {
                            throw new Exception(item.Name + " is duplicated");
                        }

                        currentField.Properties.Add(item);
                    }
                }
            }
            else if (finalFields.Any(p => p.Name == lowerCaseField) == false)
            {
                // Simple field with no nested properties - add if not duplicate
                finalFields.Add(new Property
                {
                    Name = lowerCaseField
                });
            }
            // If field is duplicate and has no nested properties, it's silently ignored
        }

        return finalFields;
    }

    /// <summary>
    /// Internal class representing a property (field) in the property tree.
    /// Used during field parsing to maintain hierarchical relationships between fields.
    /// </summary>
    /// <remarks>
    /// This class is used internally by the field parsing logic to represent:
    /// - Simple fields: Name only, Properties is null
    /// - Nested objects: Name with child Properties for navigation paths
    /// - Member lists: Name with child Properties representing requested members
    /// </remarks>
    internal class Property
    {
        /// <summary>
        /// The name of the property/field (e.g., "name", "category", "tracks").
        /// Always stored in lowercase for case-insensitive matching during reflection.
        /// </summary>
        public string Name;

        /// <summary>
        /// Child properties for nested objects or member selection.
        /// - null for simple atomic fields
        /// - List of child Properties for nested objects (e.g., "category.name")
        /// - List of member Properties for member lists (e.g., "tracks(text,size)")
        /// </summary>
        public List<Property> Properties;
    }
}
