namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// Links an estate to one of its pictures.
    /// </summary>
    public class Estatepicture
    {
        public ulong Id { get; set; }
        public ulong EstateId { get; set; }
        public ulong PictureId { get; set; }
    }
}
