/*
 * Checks ShapingHelper.GetShapedObject on a fixed product. A comma list of field names picks which
 * properties land in the returned dictionary, and dotted or parenthesized names pick members of a
 * nested object. Unknown fields are skipped, an empty list returns the entity itself, and
 * conflicting or malformed lists throw.
 */
using System;
using System.Collections.Generic;
using DordeVik.Helpers;
using Xunit;

namespace DordeVik.Tests;

public class ShapingHelperTests
{
    public class Category
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class Product
    {
        public int ProductId { get; set; }
        public string Name { get; set; }
        public Category Category { get; set; }
    }

    private static readonly Product Chair = new Product
    {
        ProductId = 7,
        Name = "Chair",
        Category = new Category {Id = 3, Name = "Furniture", Description = "Things to sit on"}
    };

    private static IDictionary<string, object> Shape(string fields)
    {
        return (IDictionary<string, object>) ShapingHelper.GetShapedObject(Chair, fields);
    }

    [Fact]
    public void Keeps_only_the_requested_fields_under_their_own_names()
    {
        // Names are matched ignoring case and surrounding spaces or tabs, yet the keys come out in
        // the property's own spelling and in request order, which the sequence comparison checks.
        IDictionary<string, object> shaped = Shape(" productid,\tNAME ");

        Assert.Equal(new[] {"ProductId", "Name"}, shaped.Keys);
        Assert.Equal(7, shaped["ProductId"]);
        Assert.Equal("Chair", shaped["Name"]);
    }

    [Theory]
    [InlineData("Category.Name", new[] {"Name"})]
    [InlineData("Category(Id,Name)", new[] {"Id", "Name"})]
    [InlineData("Category.Id,Category.Name", new[] {"Id", "Name"})]
    public void Nested_fields_give_a_nested_object_with_just_those_members(string fields, string[] members)
    {
        IDictionary<string, object> shaped = Shape(fields);

        // Each way of asking yields one top-level Category entry holding a dictionary of just the
        // named members.
        IDictionary<string, object> category = (IDictionary<string, object>) Assert.Single(shaped).Value;
        Assert.Equal(members, category.Keys);
        Assert.Equal("Furniture", category["Name"]);
    }

    [Fact]
    public void Fields_the_entity_lacks_are_skipped()
    {
        Assert.Equal(new[] {"Name"}, Shape("Name,Colour").Keys);
        Assert.Equal(new[] {"Name"}, Shape("Maker.Name,Name").Keys);

        // Category is null here, and asking for one of its members still gives an empty nested
        // dictionary rather than a skip.
        IDictionary<string, object> stool = (IDictionary<string, object>) ShapingHelper.GetShapedObject(new Product {Name = "Stool"}, "Category.Name");
        Assert.Empty((IDictionary<string, object>) stool["Category"]);
    }

    [Fact]
    public void Empty_fields_return_the_entity_itself()
    {
        Assert.Same(Chair, ShapingHelper.GetShapedObject(Chair, ""));
    }

    [Theory]
    [InlineData("Category,Category.Name", "category is already in the field list as an atomic parameter")]
    [InlineData("Category.Name,Category(Name)", "name is duplicated")]
    [InlineData("Category()", "Invalid format, each property can have only one list of members requested.")]
    public void Conflicting_or_malformed_fields_are_refused(string fields, string error)
    {
        // Only an Exception of exactly that type passes Assert.Throws, and its message must match
        // word for word.
        Assert.Equal(error, Assert.Throws<Exception>(() => Shape(fields)).Message);
    }
}
