/*
 * Checks the SimpleJSON parser and its node types: reading escapes and nested values, compact and
 * indented printing that parse back to the same text, lazy creation of missing nodes on
 * assignment, removal, the tagged binary form, and FormatException on malformed input. Most tests
 * start from the shared sample text and compare printed output as exact strings, so the printer's
 * spacing is part of what is checked.
 */
using System;
using System.IO;
using SimpleJSON;
using Xunit;

namespace Tests
{
    public class SimpleJsonTests
    {
        private const string Text =
            "{ \"s\": \"q\\\"b\\\\n\\n\\u0041\\/\", \"l\": [1, -2.5e3, true, null, {\"k\": []}] }";

        // (1) parsing and printing
        [Fact]
        public void ParseReadsNestedValues()
        {
            JSONNode n = JSON.Parse(Text);
            Assert.Equal("q\"b\\n\nA/", n["s"].Value);
            // Numbers keep their source text, so -2.5e3 reads back as that string rather than
            // 2500.
            Assert.Equal("-2.5e3", n["l"][1].Value);
            Assert.Equal(0, n["l"][4]["k"].Count);
        }

        [Fact]
        public void ToStringPrintsCompactAndRoundTrips()
        {
            string s = JSON.Parse(Text).ToString();
            // The compact form has no spaces after colons but one after each comma, and the
            // escaped slash prints as a plain slash.
            Assert.Equal("{\"s\":\"q\\\"b\\\\n\\nA/\", \"l\":[1, -2.5e3, true, null, {\"k\":[]}]}", s);
            Assert.Equal(s, JSON.Parse(s).ToString());
        }

        [Fact]
        public void IndentedToStringIsMultiLineAndReparses()
        {
            JSONNode n = JSON.Parse(Text);
            // The string overload gives multi-line output with three-space indentation steps.
            string indented = n.ToString("");
            Assert.Contains("\n   \"l\" : [ \n      1", indented);
            Assert.Equal(n.ToString(), JSON.Parse(indented).ToString());
        }

        // (2) lazy creation
        [Fact]
        public void LazyChainBuildsNestedNodes()
        {
            var n = new JSONClass();
            // Reading a missing key yields an empty value without adding it, so the printed result
            // holds only the a key.
            Assert.Equal("", n["missing"]["deeper"].Value);
            n["a"]["b"] = "x";
            // Indexing 0 on a missing node creates an array.
            n["a"]["c"][0] = "y";
            Assert.Equal("{\"a\":{\"b\":\"x\", \"c\":[\"y\"]}}", n.ToString());
        }

        // (3) removal
        [Fact]
        public void RemoveByKeyIndexAndNode()
        {
            JSONNode n = JSON.Parse("{\"a\":1, \"b\":[10, 20, 30], \"c\":3}");
            // Each Remove returns the removed node, and removing 10 shifts 30 to index 1.
            Assert.Equal("1", n.Remove("a").Value);
            Assert.Equal("10", n["b"].Remove(0).Value);
            Assert.Equal("30", n["b"].Remove(n["b"][1]).Value);
            Assert.Equal("3", n.Remove(n["c"]).Value);
            Assert.Equal("{\"b\":[20]}", n.ToString());
        }

        // (4) binary form
        [Fact]
        public void SerializeWritesTaggedBinaryForm()
        {
            var stream = new MemoryStream();
            // The layout is a Class tag and a member count, then for each member its key, a value
            // tag and the value: the number 1 is a Literal with text 1, and the string is a Value.
            JSON.Parse("{\"a\":1, \"b\":\"s\"}").Serialize(new BinaryWriter(stream));
            stream.Position = 0;
            var r = new BinaryReader(stream);
            Assert.Equal((byte)JSONBinaryTag.Class, r.ReadByte());
            Assert.Equal(2, r.ReadInt32());
            Assert.Equal("a", r.ReadString());
            Assert.Equal((byte)JSONBinaryTag.Literal, r.ReadByte());
            Assert.Equal("1", r.ReadString());
            Assert.Equal("b", r.ReadString());
            Assert.Equal((byte)JSONBinaryTag.Value, r.ReadByte());
        }

        // (5) malformed text
        [Theory]
        [InlineData("{\"a\":1")]
        [InlineData("{\"a\":1} x")]
        [InlineData("[1, ]")]
        [InlineData("\"abc")]
        public void MalformedTextThrows(string text)
        {
            // Each case breaks a different rule: an unclosed object, trailing text, a trailing
            // comma and an unclosed string.
            Assert.Throws<FormatException>(() => JSON.Parse(text));
        }
    }
}
