/*
 * Defines bindable row types that pair a student with a score entry for module mark tables, and a
 * view model that holds the rows. ModuleEntriesFillViewModel exposes its rows through an
 * ObservableCollection, so a bound grid updates as rows are added or removed. Each
 * ModuleFillViewRow also carries a Rank alongside the student and entry.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Exams.Data;

namespace Exams.ViewModels;

public class ModuleContextScoreTableItem : DependencyObject
{
    /// <summary>
    /// The registered names here are string literals, so they must stay equal to the Student and
    /// Entry property names for bindings to reach these values.
    /// </summary>
    public static readonly DependencyProperty StudentProperty = DependencyProperty.Register("Student",
        typeof(Student), typeof(ModuleContextScoreTableItem), new PropertyMetadata(default(Student)));
    public Student Student
    {
        get => (Student)GetValue(StudentProperty);
        set => SetValue(StudentProperty, value);
    }

    public static readonly DependencyProperty EntryProperty = DependencyProperty.Register("Entry", 
        typeof(EntryBase), typeof(ModuleContextScoreTableItem), new PropertyMetadata(default(EntryBase)));
    public EntryBase Entry
    {
        get => (EntryBase)GetValue(EntryProperty);
        set => SetValue(EntryProperty, value);
    }
}

public class ModuleEntriesFillViewModel : DependencyObject
{
    /// <summary>
    /// The collection is get-only and created once, so bindings keep the same instance for the
    /// model's lifetime; callers fill it rather than replace it.
    /// </summary>
    public ObservableCollection<ModuleFillViewRow> Collection { get; } = new();
}

public class ModuleFillViewRow : DependencyObject
{
    public static readonly DependencyProperty StudentProperty = DependencyProperty.Register(
        nameof(Student), typeof(Student), typeof(ModuleFillViewRow),
        new PropertyMetadata(default(Student)));
    public Student Student
    {
        get => (Student)GetValue(StudentProperty);
        set => SetValue(StudentProperty, value);
    }

    public static readonly DependencyProperty EntryProperty = DependencyProperty.Register(
        nameof(Entry), typeof(EntryBase), typeof(ModuleFillViewRow),
        new PropertyMetadata(default(EntryBase)));
    public EntryBase Entry
    {
        get => (EntryBase)GetValue(EntryProperty);
        set => SetValue(EntryProperty, value);
    }

    public static readonly DependencyProperty RankProperty = DependencyProperty.Register(
        nameof(Rank), typeof(Rank), typeof(ModuleFillViewRow), new PropertyMetadata(default(Rank)));
    public Rank Rank
    {
        get => (Rank)GetValue(RankProperty);
        set => SetValue(RankProperty, value);
    }
}
