/*
 * Records a pending update in a small XML file under ProgramData, reads it back and removes it.
 * Register writes a StartupUpdate holding the local path, version and signature. GetUpdate returns
 * that record or null. DeleteUpdate drops the record and, by default, the file it points to.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;


namespace Exams.Models
{
    public class UpdateManager
    {
       static  string path = Env.ExpandAll(@"$ProgramData$\Startup\Upadate.xml");



       /// <summary>
       /// Overwrites any earlier record; failures such as a missing Startup folder are logged
       /// rather than thrown.
       /// </summary>
       public static void Register(string localPath, string version, string signature)
        {
            // serialize
            XmlSerializer serializer = new XmlSerializer(typeof(StartupUpdate));
            StartupUpdate su = new StartupUpdate() { LocalPath = localPath, Version = version , Signature = signature};
            try
            {
                using (StreamWriter str = new StreamWriter(path))
                {
                    serializer.Serialize(str, su);
                }
            }
            catch (Exception ex)
            {
                AppLog.Log("Registering update", ex);
            }
            
        }
        public static StartupUpdate GetUpdate()
        {
            if (!File.Exists(path))
            {
                return null;
            }
            using (StreamReader rd = new StreamReader(path))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(StartupUpdate));
                try
                {
                    // A file that exists but cannot be parsed is treated like a missing file and
                    // yields null.
                    return serializer.Deserialize(rd) as StartupUpdate;
                }
                catch (Exception)
                {

                    return null;
                }

            }
        }
        public static void DeleteUpdate(bool deleteExecutable = true)
        {
            var update = GetUpdate();
            if (update == null)
                return;

            try
            {
                // The record is removed before the executable, so if this delete throws, the
                // executable is left in place.
                File.Delete(path);

                if (!deleteExecutable) return;
                if (File.Exists(update.LocalPath))
                {
                    File.Delete(update.LocalPath);
                }
            }
            catch (Exception ex)
            {
                AppLog.Log("deleting update file", ex);
            }
            
        }
    }



    [XmlRoot("Update")]
    public class StartupUpdate
    {
        [XmlAttribute()]
        public string LocalPath { get; set; }
        [XmlAttribute()]
        public string Version { get; set; }
        /// <summary>
        /// Has no attribute marker, so Signature is written as a child element.
        /// </summary>
        public string Signature { get; set; }

        /// <summary>
        /// Version.Parse throws on malformed text; "1.2.3" parses to major 1, minor 2, build 3.
        /// </summary>
        internal Version GetVersion()
        {
            return System.Version.Parse(this.Version);
        }
    }
}
