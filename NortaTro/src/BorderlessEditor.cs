/*
 * An Editor subclass that adds no members or behaviour of its own.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace NortaTro
{
    public class BorderlessEditor : Editor
    {
    }
}
