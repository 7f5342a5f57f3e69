/*
 * Loads report card plug-ins described by a ReportCardManifest. Each ReadV1/V2/V3 entry point
 * wraps the manifest in a reader, runs the matching Load method and turns any exception into a log
 * entry and a null result. A Load method goes on only if the manifest's Types text contains its
 * version's identifier. It then loads the assembly at Directory plus ReportCard.Path and returns
 * an instance of the first defined type implementing that version's interface, built with
 * Application.Running.Infos as the only constructor argument.
 */
using Exams.Models;
using Exams.ReportCard;
using System;
using System.IO;
using System.Reflection;

namespace Exams
{
    internal class ReportCardProviderReader
    {
        /// <summary>
        /// Set once by the private constructor; readers are only created inside the static Read
        /// methods.
        /// </summary>
        public ReportCardManifest Manifest;

        private ReportCardProviderReader(ReportCardManifest manifest)
        {
            Manifest = manifest;
        }

        public static IReportCardProvider ReadV1(ReportCardManifest manifest)
        {
            ReportCardProviderReader reader = new ReportCardProviderReader(manifest);
            try
            {
                return reader.Load1();
            }
            catch (Exception e)
            {
                // Catching every exception covers a missing or unloadable assembly and a type
                // without a fitting constructor, which Activator.CreateInstance reports by
                // throwing; the caller only sees null.
                AppLog.Log("GETTING_REPORT_CARD", e);
            }
            return null;
        }
        public static IReportCardProviderV2 ReadV2(ReportCardManifest manifest)
        {
            ReportCardProviderReader reader = new ReportCardProviderReader(manifest);
            try
            {
                return reader.Load2();
            }
            catch (Exception e)
            {
                AppLog.Log("GETTING_REPORT_CARD", e);
            }
            return null;
        }
        public static IReportCardProviderV3 ReadV3(ReportCardManifest manifest)
        {
            ReportCardProviderReader reader = new ReportCardProviderReader(manifest);
            try
            {
                return reader.Load3();
            }
            catch (Exception e)
            {
                AppLog.Log("GETTING_REPORT_CARD", e);
            }
            return null;
        }

        private IReportCardProvider Load1()
        {
            string typeGuid = "08126E97-2E43-4564-950F-8ABFC4F1D69A";
            // A case-insensitive substring test, so the identifier may sit anywhere in Types next
            // to other entries, in any letter case.
            if (this.Manifest.ReportCard.Types.ToLower().Contains(typeGuid.ToLower()))
            {
                // Assembly.LoadFile needs an absolute path, so Manifest.Directory must be
                // absolute; otherwise it throws and ReadV1 returns null.
                var assembly = Assembly.LoadFile(Path.Combine(Manifest.Directory, Manifest.ReportCard.Path));
                if (assembly != null && assembly.DefinedTypes != null)
                {
                    foreach (var item in assembly.DefinedTypes)
                    {
                        // The interface is matched by its full name; the is test below also needs
                        // the host's own interface type, and if that fails the loop moves on to
                        // the next type.
                        if (item.GetInterface("Exams.ReportCard.IReportCardProvider") != null)
                        {
                            // The type needs a public constructor that accepts
                            // Application.Running.Infos; otherwise CreateInstance throws and the
                            // whole read ends as null without trying later types.
                            var o = Activator.CreateInstance(item.AsType(), new object[] { Application.Running.Infos });
                            if (o != null)
                            {

                                if (o is IReportCardProvider provider)
                                {
                                    return provider;
                                }
                            }
                        }
                    }
                }
            }
            // Reached when the identifier is absent or no defined type qualifies.
            return null;
        }
        private IReportCardProviderV2 Load2()
        {
            // Same steps as Load1 with the V2 identifier and interface; a manifest listing several
            // identifiers can satisfy more than one version.
            string typeGuid = "302B3116-7609-49C4-A8E1-E0F28E123C79";
            if (this.Manifest.ReportCard.Types.ToLower().Contains(typeGuid.ToLower()))
            {
                var assembly = Assembly.LoadFile(Path.Combine(Manifest.Directory, Manifest.ReportCard.Path));
                if (assembly != null && assembly.DefinedTypes != null)
                {
                    foreach (var item in assembly.DefinedTypes)
                    {
                        if (item.GetInterface("Exams.ReportCard.IReportCardProviderV2") != null)
                        {
                            var o = Activator.CreateInstance(item.AsType(), new object[] { Application.Running.Infos });
                            if (o != null)
                            {

                                if (o is IReportCardProviderV2 provider)
                                {
                                    return provider;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
        private IReportCardProviderV3 Load3()
        {
            // Same steps again with the V3 identifier and interface name.
            string typeGuid = "4D267561-F1BD-4A9C-A0EB-2A03DF1E1A6F";
            if (this.Manifest.ReportCard.Types.ToLower().Contains(typeGuid.ToLower()))
            {
                var assembly = Assembly.LoadFile(Path.Combine(Manifest.Directory, Manifest.ReportCard.Path));
                if (assembly != null && assembly.DefinedTypes != null)
                {
                    foreach (var item in assembly.DefinedTypes)
                    {
                        if (item.GetInterface("Exams.ReportCard.IReportCardProviderV3") != null)
                        {
                            var o = Activator.CreateInstance(item.AsType(), new object[] { Application.Running.Infos });
                            if (o != null)
                            {

                                if (o is IReportCardProviderV3 provider)
                                {
                                    return provider;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
    }
}
