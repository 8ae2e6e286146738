/*
 * Holds a country's numeric id and its code as a view model.
 */
namespace TELRATEC.Application.Models
{
    public class CountryVm
    {
        public ulong CountryID { get; set; }
        public string Code { get; set; }
    }
}
