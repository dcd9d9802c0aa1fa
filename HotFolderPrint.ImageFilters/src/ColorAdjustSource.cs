/*
 * Names three image origins numbered from 1, unlike I2E_SourceType's zero-based values.
 */
namespace HotFolderPrint.ImageFilters
{
    public enum ColorAdjustSource
    {
        FilmScanner = 1,
        Camera,
        Other  
    }
}
