/*
 * Reads the templates from the file-templates folder when the page is built, shows the template
 * picker only when there is more than one to choose from, and makes a new FileTemplateSetupModel
 * from whichever template is selected.
 */
using Exams.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace Exams.Views
{
    /// <summary>
    /// The page that sets up a new document from a file template
    /// </summary>
    public partial class FileTemplateSetup : UserControl
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register("Model", typeof(FileTemplateSetupModel), typeof(FileTemplateSetup), new PropertyMetadata(null));

        public FileTemplateSetup()
        {
            Templates = _loadTemplates();
            InitializeComponent();
            // With a single template, including the empty fallback, the picker is hidden because
            // there is nothing to choose.
            _templates.Visibility = Templates.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
            _templates.SelectedIndex = 0;
        }

        /// <summary>
        /// The templates of the file-templates folder, or one empty template (the model's defaults) when there are none
        /// </summary>
        public List<FileTemplateV2> Templates { get; }

        public FileTemplateSetupModel Model
        {
            get => (FileTemplateSetupModel)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        private void _templates_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each selection replaces Model with a new one, so edits made under the previous
            // template are dropped.
            if (_templates.SelectedItem is FileTemplateV2 template)
                Model = new FileTemplateSetupModel(template);
        }

        private static List<FileTemplateV2> _loadTemplates()
        {
            var templates = new List<FileTemplateV2>();
            var folder = Paths.GetFileTemplatesLocation();
            if (Directory.Exists(folder))
            {
                var serializer = new XmlSerializer(typeof(FileTemplateV2));
                // Each file is handled on its own; one that fails to open, deserialize or commit
                // is logged and skipped, so the other files still load.
                foreach (var file in Directory.GetFiles(folder))
                {
                    try
                    {
                        using (var stream = File.OpenRead(file))
                        {
                            var template = (FileTemplateV2)serializer.Deserialize(stream);
                            // Commit runs before Add, so a template whose Commit throws is never
                            // listed.
                            template.Commit();
                            templates.Add(template);
                        }
                    }
                    catch (Exception ex)
                    {
                        AppLog.Log("FileTemplateSetup.LoadTemplates", ex);
                    }
                }
            }
            // This fallback means the list is never empty, so index 0 always exists for the
            // constructor's selection.
            if (templates.Count == 0)
                templates.Add(new FileTemplateV2());
            return templates;
        }
    }
}
