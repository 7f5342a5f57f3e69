/*
 * Loads the plugin assembly named by a student card manifest and returns an instance of the first
 * defined type that implements IStudentCardProviderV1. The instance is created through Activator
 * with Application.Running.Infos. ReadV1 is the only public entry point: it logs any exception and
 * returns null. It also returns null when the manifest's Types text lacks the expected identifier
 * or when no type matches.
 */
using Exams.Models;

using System;
using System.IO;
using System.Reflection;

namespace Exams
{
    class StudentCardProviderReader
    {
        private StudentCardProviderReader(StudentCardManifest manifest)
        {
            Manifest = manifest;
        }

        public StudentCardManifest Manifest;

        public static StudentCard.IStudentCardProviderV1 ReadV1(StudentCardManifest manifest)
        {
            var reader = new StudentCardProviderReader(manifest);
            try
            {
                return reader.Load1();
            }
            catch (Exception e)
            {
                AppLog.Log("GETTING_STUDENT_CARD", e);
            }
            return null;
        }

        private StudentCard.IStudentCardProviderV1 Load1()
        {
            string typeGuid = "2BD7E9A4-7CE9-40A4-A870-118A568DE552";
            // The identifier is matched case-insensitively as a substring of the whole Types text.
            if (Manifest.StudentCard.Types.ToLower().Contains(typeGuid.ToLower()))
            {
                Assembly assemblyInstance = Assembly.LoadFile(Path.Combine(Manifest.Directory, Manifest.StudentCard.Path));
                if (assemblyInstance != null)
                {
                    if (assemblyInstance.DefinedTypes != null)
                    {
                        foreach (var l in assemblyInstance.DefinedTypes)
                        {
                            // The interface is matched by full name, so a type whose instance then
                            // fails the cast is skipped and the search continues.
                            if (l.GetInterface("Exams.StudentCard.IStudentCardProviderV1", false) != null)
                            {
                                var tp = Activator.CreateInstance(l.AsType(), Application.Running.Infos, null);

                                if (tp != null)
                                {
                                    var aa = tp as StudentCard.IStudentCardProviderV1;

                                    if (aa != null) return aa;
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
