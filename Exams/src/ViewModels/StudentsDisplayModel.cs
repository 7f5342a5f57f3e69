/*
 * Keeps the state of one class's student display: the selected student, whether the class is empty
 * or being searched, the girl and boy counts, and the page that shows the students. Setting
 * DisplayType builds a new page that is bound back to this model. Replacing the page first saves
 * the old page's preferences if it has any. Typing in the filter box runs FilterList, which
 * applies Filter to the page's collection view and selects the first student still shown.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Exams.Data;
using Exams.Controls;
using Exams.Views;

namespace Exams.ViewModels;

public class StudentsDisplayModel : DependencyObject
{
    /// <summary>
    /// The selection starts on the first student, or null when the class is empty. FilterBox is
    /// assigned before its Searching handler is attached because Filter reads FilterBox.SearchText
    /// on every search.
    /// </summary>
    public StudentsDisplayModel(InstanceBase instance, FilterBox filterBox)
    {
        Instance = instance;
        IsEmpty = !Instance.Students.Any();
        Student = Instance.Students.FirstOrDefault();
        Instance.StudentsCollectionModified += Instance_StudentsCollectionModified;
        FilterBox = filterBox;
        FilterBox.Searching += FilterBox_Searching;
    }

    /// <summary>
    /// Only IsEmpty follows collection changes; the selected student and the footer counts stay as
    /// they were until FilterList or RefreshFooter runs.
    /// </summary>
    private void Instance_StudentsCollectionModified(object? sender, Data.ModificationEventArgs args) => IsEmpty = !Instance.Students.Any();

    private void FilterBox_Searching(object? sender, string value)
    {
        // Null or empty search text sets IsSearching to false after the list has been refiltered
        // to show everyone again.
        FilterList();
        IsSearching = !string.IsNullOrEmpty(value);
    }

    public InstanceBase Instance { get; set; }

    public static readonly DependencyProperty StudentProperty = DependencyProperty.Register(
        nameof(Student), typeof(Student), typeof(StudentsDisplayModel), new PropertyMetadata(default(Student?)));
    public Student? Student 
    { 
        get => (Student?)GetValue(StudentProperty); 
        set => SetValue(StudentProperty, value); 
    }

    public static readonly DependencyProperty IsEmptyProperty = DependencyProperty.Register(
        nameof(IsEmpty), typeof(bool), typeof(StudentsDisplayModel), new PropertyMetadata(false));
    public bool IsEmpty 
    {
        get => (bool)GetValue(IsEmptyProperty); 
        set => SetValue(IsEmptyProperty, value); 
    }

    private void SetPage(StudentViewBase? page)
    {

    }

    /// <summary>
    /// Deletes only when a page is shown and its instance allows changes; otherwise it does
    /// nothing. The students to delete come from the page's own selection, not from Student.
    /// </summary>
    internal void DeleteSelected()
    {
        if(Page is { } itemsPage && itemsPage.Instance.IsModifiable)
        {
            Misc.Delete(itemsPage.GetSelectedStudents());
        }
    }

    /// <summary>
    /// Needs Page to be set, because the collection view comes from the page. Calling Refresh
    /// reapplies the current search text. Student then becomes the first visible item, or null when
    /// nothing matches.
    /// </summary>
    public void FilterList()
    {
        var view = Page.GetStudentsCollectionView();
        view.Filter = Filter;
        view.Refresh();
        Student = view.Cast<Student?>().FirstOrDefault();
    }

    public FilterBox FilterBox { get; set; }

    /// <summary>
    /// Keeps a student whose first or last name begins with the search text, ignoring case; a null
    /// name counts as empty. For example, "al" keeps "Alice" and "Alvarez" but not "Sal". Empty
    /// text keeps every item; with text present, items that are not students are hidden.
    /// </summary>
    private bool Filter(object obj)
    {
        string searchText = FilterBox.SearchText.ToLower();
        if (string.IsNullOrEmpty(searchText))
            return true;
        if (obj is Student student)
        {
            return (student.FirstName ?? string.Empty).ToLower().StartsWith(searchText,
                StringComparison.OrdinalIgnoreCase)
            || (student.LastName ?? string.Empty).ToLower().StartsWith(searchText,
                StringComparison.OrdinalIgnoreCase);
        }
        return false;
    }

    public static readonly DependencyProperty IsSearchingProperty = DependencyProperty.Register(
        nameof(IsSearching), typeof(bool), typeof(StudentsDisplayModel), new PropertyMetadata(false));
    public bool IsSearching
    {
        get => (bool)GetValue(IsSearchingProperty);
        set => SetValue(IsSearchingProperty, value);
    }

    public static readonly DependencyProperty PageProperty = DependencyProperty.Register(
        nameof(Page), typeof(StudentViewBase), typeof(StudentsDisplayModel), new PropertyMetadata(default(StudentViewBase?), _pageChanged));

    public StudentViewBase? Page
    {
        get => (StudentViewBase?)GetValue(PageProperty);
        set => SetValue(PageProperty, value);
    }

    /// <summary>
    /// Runs on every change of Page. An outgoing page that implements IPreferences is saved before
    /// the new page is passed on.
    /// </summary>
    private static void _pageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if(e.OldValue is IPreferences prefs)
        {
            PreferenceFactory.Save(prefs);
        }
        (d as StudentsDisplayModel)?.SetPage(e.NewValue as StudentViewBase);
    }

    /// <summary>
    /// The default is None, so the first switch to Card, List or DataGrid fires the callback.
    /// Setting the same value again does not rebuild the page.
    /// </summary>
    public static readonly DependencyProperty DisplayTypeProperty = DependencyProperty.Register(
        nameof(DisplayType), typeof(StudentDisplayType), typeof(StudentsDisplayModel),
        new PropertyMetadata(StudentDisplayType.None, _displayTypeChanged));

    public StudentDisplayType DisplayType
    {
        get => (StudentDisplayType)GetValue(DisplayTypeProperty);
        set => SetValue(DisplayTypeProperty, value);
    }

    private static void _displayTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        StudentsDisplayModel model = (d as StudentsDisplayModel)!;
        // Every switch creates a new page object bound to this model. Any value other than the
        // three listed clears Page.
        switch ((StudentDisplayType)e.NewValue)
        {
            case StudentDisplayType.Card:
                model.Page = new StudentsGridView(model);
                break;
            case StudentDisplayType.List:
                model.Page = new StudentListView(model);
                break;
            case StudentDisplayType.DataGrid:
                model.Page = new StudentsTableView(model);
                break;
            default:
                model.Page = null;
                break;
        }
    }

    public static readonly DependencyProperty MaleCountProperty = DependencyProperty.Register(
        nameof(MaleCount), typeof(int), typeof(StudentsDisplayModel), new PropertyMetadata(0));
    public int MaleCount
    {
        get => (int)GetValue(MaleCountProperty);
        set => SetValue(MaleCountProperty, value);
    }

    public static readonly DependencyProperty FemaleCountProperty = DependencyProperty.Register(
        nameof(FemaleCount), typeof(int), typeof(StudentsDisplayModel), new PropertyMetadata(0));
    public int FemaleCount 
    {
        get => (int)GetValue(FemaleCountProperty);
        set => SetValue(FemaleCountProperty, value);
    }

    /// <summary>
    /// Counts the whole class, not the filtered view. Every student not marked F is counted as
    /// male: with 30 students of whom 12 are F, FemaleCount is 12 and MaleCount is 18.
    /// </summary>
    internal void RefreshFooter()
    {
        FemaleCount = Instance.Students.Count(x => x.Sex == Sex.F);
        MaleCount = Instance.Students.Count - FemaleCount;
    }

    public static readonly DependencyProperty FocusSearchBoxCommandProperty = DependencyProperty.Register(
        nameof(FocusSearchBoxCommand), typeof(ICommand), typeof(StudentsDisplayModel), new PropertyMetadata(default(ICommand)));
    public ICommand FocusSearchBoxCommand
    {
        get => (ICommand)GetValue(FocusSearchBoxCommandProperty);
        set => SetValue(FocusSearchBoxCommandProperty, value);
    }
}
