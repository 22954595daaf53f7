/*
 * Context for the tip popup; it carries the message that TipView shows.
 */
using Pelvavik;
using UnityEngine;

public class TipContent : BaseContext {
    public string message = string.Empty;
    
    public TipContent(string message) : base(UIType.TipView) {
        this.message = message;
    }
}
