namespace RendaFen
{
    partial class ActivityHandler
    {
    }
}
