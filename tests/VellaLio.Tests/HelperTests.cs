/*
 * Covers the non-UI helpers: TFilePart cursor moves, binary and XML round trips through
 * SerializableFile, reading a list entry from an XML element, and the byte helpers in Utils. Entry
 * builds a TObjShowInfo with a given type and name so tests can fill lists directly.
 */
using System;
using System.IO;
using System.Xml.Linq;
using VellaLio.Common;
using VellaLio.FileConfOper;
using Xunit;

namespace VellaLio.Tests
{
    /// <summary>
    /// The play list, storing and restoring, list entries from XML and the protocol helpers.
    /// </summary>
    public class HelperTests
    {
        private static TObjShowInfo Entry(int type, string name)
        {
            TObjShowInfo entry = new TObjShowInfo();
            entry.ShowType = type;
            entry.SPicOrVideoFile_Name = name;
            return entry;
        }

        [Fact]
        public void PlayListMovesThroughItsEntries()
        {
            TFilePart list = new TFilePart();
            list.SFile_PartName = "hall";
            // Four entries fill indexes 0 to 3.
            foreach (string name in new[] { "a.jpg", "b.avi", "c.jpg", "d.jpg" })
                list.AddFileChild(Entry(1, name));

            Assert.Equal("hall", list.SFile_PartName);
            Assert.Equal(4, list.FileListCount);
            Assert.Equal(0, list.GetCurrentIndex());
            // From index 0, next lands on 1 and previous then returns to 0.
            Assert.Equal("b.avi", ((TObjShowInfo)list.GetObjNext()).SPicOrVideoFile_Name);
            Assert.Equal("a.jpg", ((TObjShowInfo)list.GetObjPre()).SPicOrVideoFile_Name);
            Assert.Equal("c.jpg", ((TObjShowInfo)list.GetObjIndex(2)).SPicOrVideoFile_Name);
            // After GetObjIndex(2) the cursor is at 2, so the current object is that same
            // instance.
            Assert.Same(list.GetFileInfo(2), list.GetCurrentObj());
            list.GoLast();
            Assert.Equal(3, list.GetCurrentIndex());
            list.GoFirst();
            Assert.Equal(0, list.GetCurrentIndex());
            // FindKey searches the whole list, whatever the cursor position.
            Assert.Equal(2, list.FindKey("c.jpg"));
            Assert.Equal(-1, list.FindKey("e.jpg"));

            // Removing index 1 shifts c.jpg from 2 to 1.
            Assert.True(list.Remove(1));
            Assert.Equal(3, list.FileListCount);
            Assert.Equal(1, list.FindKey("c.jpg"));
            Assert.True(list.RemoveAll());
            Assert.Equal(0, list.FileListCount);
        }

        [Fact]
        public void PlayListGivesNullPastEitherEndAndKeepsItsPlace()
        {
            TFilePart list = new TFilePart();
            list.AddFileChild(Entry(1, "a.jpg"));
            list.AddFileChild(Entry(2, "b.avi"));

            // On a new list the cursor is 0, so previous asks for -1 and returns null without
            // moving.
            Assert.Null(list.GetObjPre());
            Assert.Equal(0, list.GetCurrentIndex());
            list.GoLast();
            Assert.Null(list.GetObjNext());
            Assert.Equal(1, list.GetCurrentIndex());
            // Index 2 is one past the end of a two-entry list; after both failed moves the cursor
            // is still 1 from GoLast.
            Assert.Null(list.GetObjIndex(2));
            Assert.Null(list.GetObjIndex(-1));
            Assert.Equal(1, list.GetCurrentIndex());
            Assert.Null(list.GetFileInfo(5));
        }

        [Fact]
        public void SavedEntryLoadsBackAsBinaryAndXml()
        {
            // The folder is joined to file names by plain concatenation, so it must already end
            // with a separator.
            string folder = Ui.NewFolder();
            SerializableFile<TObjShowInfo> file = new SerializableFile<TObjShowInfo>();

            // Different entries for the two formats make sure each load reads its own file.
            Assert.True(file.SaveBinarySerializeFile(Entry(2, "b.avi"), folder + "entry.bin"));
            TObjShowInfo binary = file.LoadBinaryValue(folder + "entry.bin");
            Assert.True(file.SaveXmlSerializeFile(Entry(1, "a.jpg"), folder + "entry.xml"));
            TObjShowInfo xml = file.LoadXmlSerializeValue(folder + "entry.xml");

            Assert.Equal(2, binary.ShowType);
            Assert.Equal("b.avi", binary.SPicOrVideoFile_Name);
            Assert.Equal(1, xml.ShowType);
            Assert.Equal("a.jpg", xml.SPicOrVideoFile_Name);
        }

        [Fact]
        public void UnreadableFileLoadsAsNewObject()
        {
            string folder = Ui.NewFolder();
            File.WriteAllText(folder + "broken", "neither binary nor xml");
            SerializableFile<TObjShowInfo> file = new SerializableFile<TObjShowInfo>();

            // Failed loads are expected to return a new TObjShowInfo with its default name, and
            // any message box they raise is dismissed so the test does not block.
            using (Ui.DismissMessageBoxes())
            {
                Assert.Equal("", file.LoadBinaryValue(folder + "broken").SPicOrVideoFile_Name);
                Assert.Equal("", file.LoadXmlSerializeValue(folder + "missing").SPicOrVideoFile_Name);
            }
        }

        [Fact]
        public void ListElementGivesEntry()
        {
            // The element's type and name attributes become ShowType and SPicOrVideoFile_Name.
            TObjShowInfo entry = new TSerializationXml().DesSerialization(XElement.Parse("<file type=\"2\" name=\"b.avi\"/>"));

            Assert.Equal(2, entry.ShowType);
            Assert.Equal("b.avi", entry.SPicOrVideoFile_Name);
        }

        [Fact]
        public void ProtocolHelpers()
        {
            // The key table is all zeros, so every byte after the first XORs with 0.
            byte[] data = { 0x0A, 0x01, 0xFF, 0x7F, 0x10 };
            Assert.Equal(new byte[] { 0x0A, 0x01, 0xFF, 0x7F }, Utils.EncryptData(data, 4));
            // A length of 4 keeps only the first four of the five bytes; a zero length or null
            // data gives null.
            Assert.Null(Utils.EncryptData(data, 0));
            Assert.Null(Utils.EncryptData(null, 4));

            // bytesToString writes two lowercase hex digits per byte, and null gives an empty
            // string.
            Assert.Equal("0a01ff7f10", Utils.bytesToString(data));
            Assert.Equal("", Utils.bytesToString(null));

            // The expected 1 is the low byte of 0xFF + 0x02 = 0x101; an empty array gives 0.
            Assert.Equal(1, Utils.GetValidate(new byte[] { 0xFF, 0x02 }));
            Assert.Equal(0, Utils.GetValidate(new byte[0]));
        }
    }
}
