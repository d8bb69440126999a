using System;
using System.Collections.Generic;
using System.IO;
using DorraLor.Core.FPPro;
using Xunit;

namespace Tests
{
    public class DxfTests
    {
        static string Pairs(params string[] p) => string.Join("\r\n", p) + "\r\n";

        // Layer (group 8) of each entity in the ENTITIES section of a DXF file.
        static List<string> EntityLayers(string file)
        {
            string[] l = File.ReadAllLines(file);
            var layers = new List<string>();
            int i = Array.IndexOf(l, "ENTITIES");
            for (i++; l[i + 1] != "ENDSEC"; i += 2)
                if (l[i].Trim() == "8") layers.Add(l[i + 1]);
            return layers;
        }

        [Fact]
        public void SavesTheChosenLayerOfASectionDrawing()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dxf" + Guid.NewGuid().ToString("N"));
            string outDir = Path.Combine(dir, "J");
            Directory.CreateDirectory(outDir);
            string dxf = Path.Combine(dir, "J.dxf");
            File.WriteAllText(dxf, Pairs("0", "SECTION", "2", "TABLES", "0", "TABLE", "2", "LAYER", "70", "3",
                "0", "LAYER", "2", "0", "70", "0", "0", "LAYER", "2", "J_001_SECT_H", "70", "0",
                "0", "LAYER", "2", "J_001_SECT_V", "70", "0", "0", "ENDTAB", "0", "ENDSEC",
                "0", "SECTION", "2", "ENTITIES",
                "0", "LINE", "8", "J_001_SECT_H", "10", "0", "20", "0", "11", "90", "21", "0",
                "0", "LINE", "8", "J_001_SECT_V", "10", "0", "20", "0", "11", "0", "21", "60",
                "0", "CIRCLE", "8", "J_001_SECT_H", "10", "5", "20", "5", "40", "2",
                "0", "TEXT", "8", "J_001_SECT_H", "10", "0", "20", "0", "1", "A-A",
                "0", "LINE", "8", "0", "10", "0", "20", "0", "11", "1", "21", "1",
                "0", "ENDSEC", "0", "EOF"));

            // As FPProDataManager reads a job's section drawing: no layer filter, texts filtered out.
            using (var file = FPProDXFFile.CreateFromFile(dxf, null, false, true))
            {
                Assert.Equal(new[] { "0", "J_001_SECT_H", "J_001_SECT_V" }, file.ReadLayers());
                file.SaveLayers(outDir, new[] { "J_001_SECT_H" }, false);
            }

            string saved = Path.Combine(outDir, "J_001_SECT_H.dxf");
            Assert.Equal(new[] { "J_001_SECT_H", "J_001_SECT_H" }, EntityLayers(saved));
            Assert.DoesNotContain("A-A", File.ReadAllText(saved));
            Assert.False(File.Exists(Path.Combine(outDir, "J_001_SECT_V.dxf")));
            using (var again = FPProDXFFile.CreateFromFile(saved, null, false, false))
                Assert.Contains("J_001_SECT_H", again.ReadLayers());
            Directory.Delete(dir, true);
        }

        [Fact]
        public void MissingFileGivesNoHandle()
        {
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dxf");
            Assert.Throws<ArgumentNullException>(() => FPProDXFFile.CreateFromFile(missing, null, false, true));
        }
    }
}
