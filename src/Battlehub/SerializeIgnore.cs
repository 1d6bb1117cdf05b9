/*
 * Defines a member-less attribute, so code can only test for its presence.
 */
using System;
namespace Battlehub
{
    public class SerializeIgnore : Attribute
    { }
}
