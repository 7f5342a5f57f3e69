/*
 * A NamedItem extended with one numeric Ceiling property.
 */
using Exams.Models;

namespace Exams.Models
{
    internal class RemoteRatingTemplateModel : NamedItem
    {
        public double Ceiling { get; set; }
        

    }
}
