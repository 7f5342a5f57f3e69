using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Exams.Data;

namespace Exams.StudentCard
{
  [Guid ( "2BD7E9A4-7CE9-40A4-A870-118A568DE552" )]
  public interface IStudentCardProviderV1 : IPlugin
  {
    /// <summary>
    /// The collection of templates.
    /// </summary>
    IEnumerable<IStudentCardTemplateV1> Templates { get; }

    /// <summary>
    /// The latest provider's last modified (build) date.
    /// </summary>
    DateTime LastModified { get; }

    /// <summary>
    /// The provider version.
    /// </summary>
    String ProviderVersion { get; }
    
    /// <summary>
    /// Gets and sets the default locale for this provider.
    /// </summary>
    String Locale { get; set; }

    /// <summary>
    /// Configures where the photos are looked up.
    /// </summary>
    void ConfigurePhotoPath ( String directory, String identifier, String extension );

    /// <summary>
    /// Locks the provider to protect the state and unintentional user configuration changes.
    /// </summary>
    void Lock ();

    /// <summary>
    /// Unlocks the provider.
    /// </summary>
    /// <param name="key">Key unlocks the provider for customization.</param>
    /// <returns>true, if unlocked, false otherwise.</returns>
    bool Unlock ( String key = null );

    /// <summary>
    /// <see langword="true"/> if provider is protected.
    /// </summary>
    bool IsLocked { get; }

    T Get<T> ( String key ) where T : IConvertible;

    T Get<T> ( String key, String defaultValue ) where T : IConvertible;

    /// <summary>
    /// Returns the user manual.
    /// </summary>
    object GetUserManual ();
    /// <summary>
    /// Returns an icon of the plugin.
    /// </summary>
    object GetIcon ();

    int DocumentFormat { get; }
    string ContentType { get; }
  }

  public interface IStudentCardTemplateV1
  {
    IStudentCardProviderV1 Provider { get; }

    /// <summary>
    /// Gets the template ID
    /// </summary>
    String Id { get; }

    /// <summary>
    /// Gets the name of the template.
    /// </summary>
    String Name { get; }

    /// <summary>
    /// Gets the width of a photo ID.
    /// </summary>
    double Width { get; }

    /// <summary>
    /// Gets the height of a photo ID.
    /// </summary>
    double Height { get; }

    /// <summary>
    /// Gets whether this photo ID is double sided.
    /// </summary>
    bool IsDoubleSided { get; }

    /// <summary>
    /// Gets whether this photo ID has a preview.
    /// </summary>
    bool HasPreview { get; }

    /// <summary>
    /// Gets the preview height in pixels.
    /// </summary>
    double PreviewHeight { get; }

    /// <summary>
    /// Gets the preview width in pixels.
    /// </summary>
    double PreviewWidth { get; }

    double PhotoAspectRatio { get; }
    String PaperSizeName { get; }
    String PhotoSizeName { get; }
    int CardCountPerPage { get; }

    T Get<T> ( String key ) where T : IConvertible;

    T Get<T> ( String key, String defaultValue ) where T : IConvertible;

    Exam.StudentCard.StudentCardQueryResponse GetDocument ( InstanceBase instance, IEnumerable<Student> students, bool back = false );
    Exam.StudentCard.StudentCardQueryResponse GetPreview ( InstanceBase instance, Student student, bool back = false );
  }
}
