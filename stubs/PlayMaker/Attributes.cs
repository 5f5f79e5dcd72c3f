// PlayMaker (working replacement): the attributes that describe actions in the editor; nothing reads them here.
using System;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute { public ActionCategoryAttribute(string category) { } }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string text) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }
}
