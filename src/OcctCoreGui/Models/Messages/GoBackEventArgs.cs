/*
 * Empty event data type that adds no members to EventArgs.
 */
using System;

namespace OcctCoreGui.Models.Messages;

public class GoBackEventArgs : EventArgs
{
    
}
