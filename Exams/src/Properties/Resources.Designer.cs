namespace Exams.Properties
{
    /// <summary>
    /// The program's texts, read from Resources.resx for the current UI culture
    /// </summary>
    public class Resources
    {
        private static System.Resources.ResourceManager _manager;

        public static System.Resources.ResourceManager ResourceManager =>
            _manager ?? (_manager = new System.Resources.ResourceManager("Exams.Properties.Resources", typeof(Resources).Assembly));

        public static System.Globalization.CultureInfo Culture { get; set; }

        public static string Address => ResourceManager.GetString("Address", Culture);
        public static string AllStudentInLockedSessionMsg => ResourceManager.GetString("AllStudentInLockedSessionMsg", Culture);
        public static string APP_NAME => ResourceManager.GetString("APP_NAME", Culture);
        public static string ARABIC_NAME => ResourceManager.GetString("ARABIC_NAME", Culture);
        public static string Average => ResourceManager.GetString("Average", Culture);
        public static string Birthdate => ResourceManager.GetString("Birthdate", Culture);
        public static string Button_no => ResourceManager.GetString("Button_no", Culture);
        public static string Button_yes => ResourceManager.GetString("Button_yes", Culture);
        public static string CantSealClassWithUnsealSessions => ResourceManager.GetString("CantSealClassWithUnsealSessions", Culture);
        public static string Ceil => ResourceManager.GetString("Ceil", Culture);
        public static string Class => ResourceManager.GetString("Class", Culture);
        public static string Combo_round_down => ResourceManager.GetString("Combo_round_down", Culture);
        public static string Combo_round_up => ResourceManager.GetString("Combo_round_up", Culture);
        public static string Combo_simple => ResourceManager.GetString("Combo_simple", Culture);
        public static string Confirmation_delete => ResourceManager.GetString("Confirmation_delete", Culture);
        public static string Contact => ResourceManager.GetString("Contact", Culture);
        public static string delete_student_message => ResourceManager.GetString("delete_student_message", Culture);
        public static string DeleteStudentsConfirmation => ResourceManager.GetString("DeleteStudentsConfirmation", Culture);
        public static string DocumentLanguage => ResourceManager.GetString("DocumentLanguage", Culture);
        public static string Edit => ResourceManager.GetString("Edit", Culture);
        public static string Email => ResourceManager.GetString("Email", Culture);
        public static string ENGLISH_NAME => ResourceManager.GetString("ENGLISH_NAME", Culture);
        public static string EnterPassword => ResourceManager.GetString("EnterPassword", Culture);
        public static string Error => ResourceManager.GetString("Error", Culture);
        public static string ExamFiles => ResourceManager.GetString("ExamFiles", Culture);
        public static string Exams => ResourceManager.GetString("Exams", Culture);
        public static string FirstName => ResourceManager.GetString("FirstName", Culture);
        public static string Families => ResourceManager.GetString("Families", Culture);
        public static string Family => ResourceManager.GetString("Family", Culture);
        public static string FRENCH_NAME => ResourceManager.GetString("FRENCH_NAME", Culture);
        public static string Fullname => ResourceManager.GetString("Fullname", Culture);
        public static string General => ResourceManager.GetString("General", Culture);
        public static string Grade => ResourceManager.GetString("Grade", Culture);
        public static string Id => ResourceManager.GetString("Id", Culture);
        public static string Index => ResourceManager.GetString("Index", Culture);
        public static string Items => ResourceManager.GetString("Items", Culture);
        public static string Label_Abbreviation => ResourceManager.GetString("Label_Abbreviation", Culture);
        public static string Label_AllowIdenticalNames => ResourceManager.GetString("Label_AllowIdenticalNames", Culture);
        public static string Label_DeleteItemQuestion => ResourceManager.GetString("Label_DeleteItemQuestion", Culture);
        public static string Label_Deviation => ResourceManager.GetString("Label_Deviation", Culture);
        public static string Label_DownloadReportCardProvider => ResourceManager.GetString("Label_DownloadReportCardProvider", Culture);
        public static string Label_Exam => ResourceManager.GetString("Label_Exam", Culture);
        public static string Label_FailedStudents => ResourceManager.GetString("Label_FailedStudents", Culture);
        public static string Label_FullNamesOnly => ResourceManager.GetString("Label_FullNamesOnly", Culture);
        public static string Label_HighestAverage => ResourceManager.GetString("Label_HighestAverage", Culture);
        public static string Label_IncludeIds => ResourceManager.GetString("Label_IncludeIds", Culture);
        public static string Label_LowestAverage => ResourceManager.GetString("Label_LowestAverage", Culture);
        public static string Label_MedianAverage => ResourceManager.GetString("Label_MedianAverage", Culture);
        public static string Label_NewTemplate => ResourceManager.GetString("Label_NewTemplate", Culture);
        public static string Label_Ongoing => ResourceManager.GetString("Label_Ongoing", Culture);
        public static string Label_PassedStudents => ResourceManager.GetString("Label_PassedStudents", Culture);
        public static string Label_Semester1 => ResourceManager.GetString("Label_Semester1", Culture);
        public static string Label_Semester2 => ResourceManager.GetString("Label_Semester2", Culture);
        public static string Label_Telephone => ResourceManager.GetString("Label_Telephone", Culture);
        public static string Label_Template => ResourceManager.GetString("Label_Template", Culture);
        public static string Label_Terminated => ResourceManager.GetString("Label_Terminated", Culture);
        public static string Label_Trimester1 => ResourceManager.GetString("Label_Trimester1", Culture);
        public static string Label_Trimester2 => ResourceManager.GetString("Label_Trimester2", Culture);
        public static string Label_Trimester3 => ResourceManager.GetString("Label_Trimester3", Culture);
        public static string Label_Unspecified => ResourceManager.GetString("Label_Unspecified", Culture);
        public static string Label_UnweightedModule => ResourceManager.GetString("Label_UnweightedModule", Culture);
        public static string Label_Upcoming => ResourceManager.GetString("Label_Upcoming", Culture);
        public static string Label_UpdateInfoText => ResourceManager.GetString("Label_UpdateInfoText", Culture);
        public static string Language => ResourceManager.GetString("Language", Culture);
        public static string LastName => ResourceManager.GetString("LastName", Culture);
        public static string MentionTemplates => ResourceManager.GetString("MentionTemplates", Culture);
        public static string Message_ActivationRefused => ResourceManager.GetString("Message_ActivationRefused", Culture);
        public static string Message_CanDeleteAllExams => ResourceManager.GetString("Message_CanDeleteAllExams", Culture);
        public static string Message_CanDeleteAllSession => ResourceManager.GetString("Message_CanDeleteAllSession", Culture);
        public static string Message_CantConnectServer => ResourceManager.GetString("Message_CantConnectServer", Culture);
        public static string Message_EmptyFile => ResourceManager.GetString("Message_EmptyFile", Culture);
        public static string Message_FileUnknownError => ResourceManager.GetString("Message_FileUnknownError", Culture);
        public static string Message_FileVersionError => ResourceManager.GetString("Message_FileVersionError", Culture);
        public static string Message_ImpossibleToOpenFile => ResourceManager.GetString("Message_ImpossibleToOpenFile", Culture);
        public static string Message_InvalidCredentials => ResourceManager.GetString("Message_InvalidCredentials", Culture);
        public static string Message_InvalidFile => ResourceManager.GetString("Message_InvalidFile", Culture);
        public static string Message_NoStudentToInclude => ResourceManager.GetString("Message_NoStudentToInclude", Culture);
        public static string Message_NoUpdateAvailable => ResourceManager.GetString("Message_NoUpdateAvailable", Culture);
        public static string Message_ResourceNotExist => ResourceManager.GetString("Message_ResourceNotExist", Culture);
        public static string Message_ServerSideError => ResourceManager.GetString("Message_ServerSideError", Culture);
        public static string Modules_overflow_message => ResourceManager.GetString("Modules_overflow_message", Culture);
        public static string Msg_SimilarTemplateFoundContinue => ResourceManager.GetString("Msg_SimilarTemplateFoundContinue", Culture);
        public static string Name => ResourceManager.GetString("Name", Culture);
        public static string New_division => ResourceManager.GetString("New_division", Culture);
        public static string New_module => ResourceManager.GetString("New_module", Culture);
        public static string Password => ResourceManager.GetString("Password", Culture);
        public static string PasswordNotCorrect => ResourceManager.GetString("PasswordNotCorrect", Culture);
        public static string PhoneAddress => ResourceManager.GetString("PhoneAddress", Culture);
        public static string PhoneLine1 => ResourceManager.GetString("PhoneLine1", Culture);
        public static string PlaceOfBirth => ResourceManager.GetString("PlaceOfBirth", Culture);
        public static string Precision => ResourceManager.GetString("Precision", Culture);
        public static string ProtectWithPassword => ResourceManager.GetString("ProtectWithPassword", Culture);
        public static string Rank => ResourceManager.GetString("Rank", Culture);
        public static string Rounding => ResourceManager.GetString("Rounding", Culture);
        public static string School => ResourceManager.GetString("School", Culture);
        public static string SchoolInfos => ResourceManager.GetString("SchoolInfos", Culture);
        public static string SchoolYear => ResourceManager.GetString("SchoolYear", Culture);
        public static string Score => ResourceManager.GetString("Score", Culture);
        public static string ScoreCeiling => ResourceManager.GetString("ScoreCeiling", Culture);
        public static string SecondLanguage => ResourceManager.GetString("SecondLanguage", Culture);
        public static string Session => ResourceManager.GetString("Session", Culture);
        public static string SessionLockedWithStudent => ResourceManager.GetString("SessionLockedWithStudent", Culture);
        public static string Sessions => ResourceManager.GetString("Sessions", Culture);
        public static string Settings => ResourceManager.GetString("Settings", Culture);
        public static string State => ResourceManager.GetString("State", Culture);
        public static string Student => ResourceManager.GetString("Student", Culture);
        public static string StudentsInLockedSessionMsg => ResourceManager.GetString("StudentsInLockedSessionMsg", Culture);
        public static string Subjects => ResourceManager.GetString("Subjects", Culture);
        public static string SubjectsFamilies => ResourceManager.GetString("SubjectsFamilies", Culture);
        public static string Succes => ResourceManager.GetString("Succes", Culture);
        public static string Templates => ResourceManager.GetString("Templates", Culture);
        public static string Tolerance => ResourceManager.GetString("Tolerance", Culture);
        public static string Total => ResourceManager.GetString("Total", Culture);
        public static string Town => ResourceManager.GetString("Town", Culture);
        public static string Unsucces => ResourceManager.GetString("Unsucces", Culture);
        public static string Weight => ResourceManager.GetString("Weight", Culture);
    }
}
