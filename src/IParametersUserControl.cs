/*
 * Marks a control that carries a settable Guid identifier.
 */
using System;

namespace ZalreDor
{
    internal interface IParametersUserControl
    {
        Guid ControlIdentifier { get; set; }
    }
}
