/*
 * Describes one listed backup blob: its name, its last-modified time and its size in bytes as
 * text.
 */
using System;
using System.Reflection;


namespace Syrenor.Zaldevex.Azure.Models
{
    [Obfuscation(Feature = "properties renaming")]
    public class BlobDir
    {
        public string Name { get; set; }
        public DateTime BackupDate { get; set; }
        public string Size { get; set; }
    }
}
