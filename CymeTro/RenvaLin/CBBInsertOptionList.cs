/*
 * Names a list of CBBInsertOption items by deriving from List<CBBInsertOption>, adding no members.
 */
using System.Collections.Generic;

namespace CymeTro.RenvaLin
{
    public class CBBInsertOptionList : List<CBBInsertOption>
    {
    }
}
