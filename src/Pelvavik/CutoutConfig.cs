using UnityEngine;

namespace Pelvavik
{
    /// <summary>
    /// Turns one section's text into an object; the return type is untyped.
    /// </summary>
    public delegate object SectionStringToObject(string sectionStr);

}
