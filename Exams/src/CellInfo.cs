/*
 * Describes which session, exam, module, student and cell kind a grid cell stands for. `Session`
 * is always taken from the exam, so the exam must not be null in either the constructor or `Set`.
 * `Set` repoints an existing instance, so one object can be reused for another cell.
 */
using Exams.Data;
using System;
using System.Windows.Controls;

namespace Exams
{
    public class CellInfo
    {
        public CellInfo(ExamBase exam, Student student, CellType type, ModuleBase module)
        {
            Exam = exam;
            Session = exam.Session;
            Module = module;
            Student = student;
            Type = type;
        }

        public SessionBase Session { get; private set; }
        public ExamBase Exam { get; private set; }
        public ModuleBase Module { get; private set; }
        public Student Student { get; private set; }
        public CellType Type { get; private set; }
        /// <summary>
        /// `Set` does not touch this, so it keeps the previous cell's value until assigned.
        /// </summary>
        public DataGridCellInfo GridCellInfo { get; set; }

        public void Set(CellType type, ExamBase exam, Student student, ModuleBase module)
        {
            Type = type;
            Exam = exam;
            Session = exam.Session;
            Module = module;
            Student = student;
        }

        public override string ToString() => $"Session: {Session}, Module: {Module}, Student: {Student}, Type: {Type}"; 
    }
}
