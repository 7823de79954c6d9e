/*
 * Imported by getPastBestScore, sendResultLevel, showbigMapPhoto and storeSData; they use nothing from it.
 */
namespace StructInfo
{
}
