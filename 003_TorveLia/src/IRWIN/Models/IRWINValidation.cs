namespace TorveLia.IRWIN.Models
{
}
