/*
 * Returns an object for a requested Type, with an extra untyped tag passed along.
 */
using System;

namespace RalviNix.ElectronLib.Api;

internal interface IApiInstanceResolver
{
    object Resolve(Type targetType, object tag);
}
