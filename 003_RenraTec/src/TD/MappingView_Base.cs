/*
 * Declares a delegate that takes an Object tag and returns nothing.
 */
using System;
using RenraTec.Models;

namespace RenraTec.TD
{
    public delegate void PolygonPressedEvent(Object tag);
}
