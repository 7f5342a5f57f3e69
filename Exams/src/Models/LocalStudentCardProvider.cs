/*
 * Wraps a student-card plug-in and its manifest for display, copying the name, icon, lock state
 * and templates once at construction, and the lock state again after each Unlock. Each template
 * wrapper keeps a back-reference to its provider and forwards preview and document requests to the
 * plug-in template.
 */
using System.Collections.Generic;
using System.Linq;
using Exams.Data;
using Exams.StudentCard;
using Exam.StudentCard;

namespace Exams.Models;

public class LocalStudentCardProvider
{
    public LocalStudentCardProvider(IStudentCardProviderV1 provider,
        StudentCardManifest manifest)
    {
        Provider = provider;
        Manifest = manifest;
        // A null provider gives an invalid wrapper whose name comes from the manifest, and whose
        // templates, icon and lock flag keep their empty or default values.
        IsValid = provider != null;
        _init();
    }

    public StudentCardManifest Manifest { get; }
    public string Name { get; private set; }
    private List<LocalStudentCardTemplate> _templates = new();
    public IEnumerable<LocalStudentCardTemplate> Templates => _templates;

    public IStudentCardProviderV1 Provider { get; }
    public bool Unlock(string key = null)
    {
        bool unlocked = Provider.Unlock(key);
        IsLocked = Provider.IsLocked;
        return unlocked;
    }

    private void _init()
    {
        Name = IsValid ? Provider.Name : this.Manifest.StudentCard?.Name;
        if (IsValid)
        {
            // The templates are copied once here, so later changes to the plug-in's collection do
            // not show up in Templates.
            Provider.Templates.ToList().ForEach(x => _templates.Add(new LocalStudentCardTemplate(x, this)));
            Icon = Helper.GetBitmap(Provider.GetIcon());
            IsLocked = Provider.IsLocked;
        }
    }

    public bool IsLocked { get; private set; }
    public bool IsValid { get; }
    public System.Windows.Media.ImageSource Icon { get; private set; }
}

public class LocalStudentCardTemplate(IStudentCardTemplateV1 template, LocalStudentCardProvider provider)
{
    public IStudentCardTemplateV1 SourceTemplate { get; } = template;
    internal LocalStudentCardProvider Provider { get; } = provider;

    /// <summary>
    /// Both this call and GetDocument ask for the front unless back is true.
    /// </summary>
    public StudentCardQueryResponse GetPreview(InstanceBase instance, Student student, bool back = false)
    {
        return this.SourceTemplate.GetPreview(instance, student, back);
    }

    public StudentCardQueryResponse GetDocument(InstanceBase instance, IEnumerable<Student> students, bool back = false)
    {
        return this.SourceTemplate.GetDocument(instance, students, back);
    }

    public string Id { get; set; } = template.Id;
    public string Name { get; } = template.Name;
}
