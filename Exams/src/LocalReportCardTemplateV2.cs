/*
 * Adapts a plugin's report card template for the exams application. The constructor copies the
 * template's support flags and sets the plugin provider's locale to the current UI culture, then
 * derives a display name and icon whose setters notify bound views. Report card requests go to the
 * template on a thread-pool task and pass only the first student, which matches the count of one
 * card per page.
 */
using Exams.Data;
using Exams.ReportCard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media;

namespace Exams
{
    public class LocalReportCardTemplateV2 : object, System.ComponentModel.INotifyPropertyChanged, Exams.IUnifiedLocalReportCardTemplate, Exams.IIdentifiable
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        System.String _name;
        System.Windows.Media.ImageSource _icon;
        private System.Boolean _locked = false;
        private System.Boolean _isValid = false;

        /// <summary>
        /// CallerMemberName fills in the caller's name when no argument is given; subscribers are
        /// notified even when the new value equals the old one, since the setters never compare.
        /// </summary>
        void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] System.String propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public System.String Name
        {
            get { return this._name; }
            set
            {
                this._name = value;
                OnPropertyChanged("Name");
            }
        }

        public System.Windows.Media.ImageSource Icon
        {
            get { return this._icon; }
            set
            {
                this._icon = value;
                this.OnPropertyChanged("Icon");
            }
        }

        void _refresh()
        {
            // The provider must implement IPlugin, or the cast yields null and this line throws.
            // Example: plugin "Alpha" with template "Term" gives the name "Alpha-Term".
            this.Name = (this.Template.Provider as Exams.IPlugin).Name + "-" + this.Template.Name;
            this.Icon = this._getIcon();
        }

        public T GetValue<T>(System.String key) where T : System.IConvertible => this.Template.Provider.GetValue<T>(key);

        System.Windows.Media.ImageSource _getIcon()
        {
            // Only format 1 is handled; any other value leaves the icon null.
            Int32 iconFormat = this.Template.Provider.GetValue<Int32>("icon_format");
            switch (iconFormat)
            {
                case 1:
                    var src = new System.Windows.Media.Imaging.BitmapImage();
                    src.BeginInit();
                    // The provider's icon string must be an absolute URI, otherwise the Uri
                    // constructor throws.
                    src.UriSource = new Uri(this.Template.Provider.GetIcon() as string, UriKind.Absolute);
                    // OnLoad reads the whole image during EndInit, and IgnoreImageCache skips any
                    // cached copy for the same URI, so a changed file is read again; Freeze then
                    // makes the image usable from other threads.
                    src.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    src.CreateOptions = System.Windows.Media.Imaging.BitmapCreateOptions.IgnoreImageCache;
                    src.EndInit();
                    src.Freeze();
                    return src;
                default:
                    return null;
            }
        }
        #region IReportCardTemplate
        public Exams.ReportCard.IReportCardTemplateV2 Template { get; }
        public Exams.Models.IUnifiedLocalReportCardProvider Provider { get; }

        /// <summary>
        /// One per page fits the request methods below, which each build a card for a single
        /// student.
        /// </summary>
        public System.Int32 GeneralReportCardCountPerPage => 1;

        public System.Int32 SessionReportCardCountPerPage => 1;

        public System.Int32 ExamReportCardCountPerPage => 1;

        public String Uid { get; set; }
        public string GroupName { get; set; }
        public System.Boolean SupportsGeneralReportCard { get; }
        public System.Boolean SupportsSessionReportCard { get; }
        public System.Boolean SupportsExamReportCard { get; }

        /// <summary>
        /// An empty student sequence passes null to the template; exceptions thrown by the template
        /// surface through the returned task.
        /// </summary>
        public System.Threading.Tasks.Task<Exams.ReportCard.ReportCardQueryResponse> GetGeneralReportCard(Data.InstanceBase instance, IEnumerable<Student> students) => System.Threading.Tasks.Task.Run(() => this.Template.GetGeneralReportCard(instance, students.FirstOrDefault()));

        public System.Threading.Tasks.Task<Exams.ReportCard.ReportCardQueryResponse> GetSessionReportCard(Data.SessionBase session, IEnumerable<Student> students) => System.Threading.Tasks.Task.Run(() => this.Template.GetSessionReportCard(session, students.FirstOrDefault()));
        #endregion

        public LocalReportCardTemplateV2(Exams.ReportCard.IReportCardTemplateV2 template, Models.LocalReportCardProviderV2 provider)
        {
            this.Template = template;
            this.Provider = provider;
            this.SupportsExamReportCard = template.SupportsExamReportCard;
            this.SupportsGeneralReportCard = template.SupportsGeneralReportCard;
            this.SupportsSessionReportCard = template.SupportsSessionReportCard;
            // The locale is assigned before _refresh runs, so the name and icon are read after the
            // provider already has it.
            this.Template.Provider.Locale = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
            this._refresh();
        }

        public object GetUserManual()
        {
            return this.Template.Provider.GetUserManual();
        }
    }


}
