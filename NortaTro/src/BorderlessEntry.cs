/*
 * An Entry subclass that adds no members or behaviour of its own.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;

namespace NortaTro
{
    public class BorderlessEntry : Entry
    {
    }
}
