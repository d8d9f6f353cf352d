/*
 * Pairs a parameter key with an untyped value handed to UI actions.
 */
using System;

namespace CYVIVEX.Controls
{
    public interface IUIActionParameter
    {
        ParameterKey Key { get;}
        Object Parameter { get; }        
    }
}
