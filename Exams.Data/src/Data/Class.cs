/*
 * Holds a school class's descriptive text (name, grade, series, section, each with an L1 variant)
 * and raises PropertyChanged whenever one of these is set to a different value. Its identifier is
 * fixed once a non-null value has been assigned.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace Exams.Data
{
    public class Class : IIdentifiable, INotifyPropertyChanged 
    {
        private string _uid;

        public const string GROUP_NAME = "Class";
        private string _name, _nameL1, _grade, _series,
            _seriesL1, _section, _sectionL1;

        public Class()
        {
            
            // A fresh GUID in the hyphenated "D" form, 36 characters long, becomes the identifier.
            this.Uid = Guid.NewGuid().ToString("D");
        }
        public Class(string uid, string name)
        {
            // Passing null leaves Uid unassigned, so a later set can still fill it in.
            this.Uid = uid;
            this.Name = name;
        }

        /// <summary>
        /// Write-once: the setter is ignored once _uid is non-null, so an assigned identity cannot
        /// be replaced.
        /// </summary>
        public string Uid { get => _uid; set { if (_uid == null) _uid = value; } }
        public string GroupName => GROUP_NAME;

        private void OnPropertyChanged(int code, [CallerMemberName]string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Each setter compares before assigning, so setting the same string again raises no event.
        /// </summary>
        public string Name { get => _name; set { if (value != _name) { _name = value; OnPropertyChanged(0, "Name"); } } }
        public string NameL1 { get => _nameL1; set { if (value != _nameL1) { _nameL1 = value; OnPropertyChanged(0, "NameL1"); } } }
        public string Grade { get => _grade; set { if (value != _grade) { _grade = value; OnPropertyChanged(0, "Grade"); } } }
        public string Series { get => _series; set { if (value != _series) { _series = value; OnPropertyChanged(0, "Series"); } } }
        public string SeriesL1 { get => _seriesL1; set { if (value != _seriesL1) { _seriesL1 = value; OnPropertyChanged(0, "SeriesL1"); } } }
        public string Section { get => _section; set { if (value != _section) { _section = value; OnPropertyChanged(0, "Section"); } } }
        public string SectionL1 { get => _sectionL1; set { if (value != _sectionL1) { _sectionL1 = value; OnPropertyChanged(0, "SectionL1"); } } }
    }
}
