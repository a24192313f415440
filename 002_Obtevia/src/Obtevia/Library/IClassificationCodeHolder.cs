/*
 * Looks up a classification code, its child codes and its library by LibraryDataId, and enumerates
 * every held code.
 */
using System.Collections.Generic;

namespace Obtevia.Library
{
    public interface IClassificationCodeHolder
    {
        List<ClassificationCode> Children(LibraryDataId id);
        ClassificationCode GetClassificationCode(LibraryDataId id);
        ClassificationLibrary GetLibrary(LibraryDataId id);
        IEnumerable<ClassificationCode> GetClassificationCodes();
    }
}
