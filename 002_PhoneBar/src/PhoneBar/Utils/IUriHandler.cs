/*
 * Takes a Uri and reports the outcome of handling it as a bool.
 */
using System;

namespace PhoneBar.Utils
{
    public interface IUriHandler
    {
        bool HandleUri(Uri uri);
    }
}
