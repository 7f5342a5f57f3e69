using Exams.Commands;
using Exams.Data;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views
{
    /// <summary>
    /// A sheet of the document that the viewer hosts: its kind, its footer shown by the main window, its zoom
    /// and the history of its edits
    /// </summary>
    public class SheetBase : UserControl
    {
        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register("Scale", typeof(double), typeof(SheetBase), new PropertyMetadata(1.0,
            (d, e) => ((SheetBase)d).LayoutTransform = new System.Windows.Media.ScaleTransform((double)e.NewValue, (double)e.NewValue)));

        public SheetBase()
        {
        }

        public SheetBase(SheetType type)
        {
            Type = type;
        }

        public SheetType Type { get; }

        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        public UIElement Footer { get; set; }

        /// <summary>
        /// The undo and redo stacks of the sheet; null for a sheet that edits nothing
        /// </summary>
        public History History { get; set; }

        /// <summary>
        /// The student's entry for the module in the exam; null when the exam keeps no entries
        /// </summary>
        public T FetchEntry<T>(ExamBase exam, Student student, ModuleBase module) where T : EntryBase
        {
            return (exam as ExamA)?.GetEntry(student, module) as T;
        }

        /// <summary>
        /// Tells whether the sheet shows what the parameter names (a template, a session...); true for a sheet
        /// that does not tell one subject from another
        /// </summary>
        public virtual bool Shows(object param) => true;

        /// <summary>
        /// Called by the viewer when it closes the sheet
        /// </summary>
        public virtual void Dispose()
        {
            History?.Clear();
        }

        /// <summary>
        /// Called by the history after a command of this sheet was executed, undone or redone
        /// </summary>
        public virtual void OnHistoryAction(IHistoryCommand command, CommandDirection action)
        {
        }
    }
}
