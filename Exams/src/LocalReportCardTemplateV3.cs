/*
 * Adapts a V3 plugin's report card template for the exams application, as LocalReportCardTemplateV2
 * does for V2. The counts per page come from the template, and report card requests pass the whole
 * student list, since a V3 template builds the cards of many students in one response.
 */
using Exams.Data;
using Exams.ReportCard;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Exams
{
    public class LocalReportCardTemplateV3 : INotifyPropertyChanged, IUnifiedLocalReportCardTemplate
    {
        public event PropertyChangedEventHandler PropertyChanged;

        string _name;
        ImageSource _icon;

        public LocalReportCardTemplateV3(IReportCardTemplateV3 template, Models.LocalReportCardProviderV3 provider)
        {
            Template = template;
            Provider = provider;
            SupportsExamReportCard = template.SupportsExamReportCard;
            SupportsGeneralReportCard = template.SupportsGeneralReportCard;
            SupportsSessionReportCard = template.SupportsSessionReportCard;
            GeneralReportCardCountPerPage = template.GeneralReportCardCountPerPage;
            SessionReportCardCountPerPage = template.SessionReportCardCountPerPage;
            ExamReportCardCountPerPage = template.ExamReportCardCountPerPage;
            // As in V2, the locale is set before the name and icon are read.
            Template.Provider.Locale = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
            Name = Template.Provider.Name + "-" + Template.Name;
            Icon = _getIcon();
        }

        void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged(); }
        }

        public ImageSource Icon
        {
            get { return _icon; }
            set { _icon = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Only format 1 (the icon as an absolute URI string) is handled, as in V2.
        /// </summary>
        ImageSource _getIcon()
        {
            if (Template.Provider.GetValue<int>("icon_format") != 1)
                return null;
            var src = new BitmapImage();
            src.BeginInit();
            src.UriSource = new Uri(Template.Provider.GetIcon() as string, UriKind.Absolute);
            src.CacheOption = BitmapCacheOption.OnLoad;
            src.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            src.EndInit();
            src.Freeze();
            return src;
        }

        public IReportCardTemplateV3 Template { get; }
        public Models.IUnifiedLocalReportCardProvider Provider { get; }
        public int GeneralReportCardCountPerPage { get; }
        public int SessionReportCardCountPerPage { get; }
        public int ExamReportCardCountPerPage { get; }
        public string Uid { get; set; }
        public string GroupName { get; set; }
        public bool SupportsGeneralReportCard { get; }
        public bool SupportsSessionReportCard { get; }
        public bool SupportsExamReportCard { get; }

        public Task<ReportCardQueryResponse> GetGeneralReportCard(InstanceBase instance, IEnumerable<Student> students) => Task.Run(() => Template.GetGeneralReportCard(instance, students));

        public Task<ReportCardQueryResponse> GetSessionReportCard(SessionBase session, IEnumerable<Student> students) => Task.Run(() => Template.GetSessionReportCard(session, students));

        public object GetUserManual()
        {
            return Template.Provider.GetUserManual();
        }
    }
}
