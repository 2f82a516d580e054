/*
 * Describes a selectable skin: the resource and font dictionaries it loads, plus flags for access,
 * edition limits, privacy and logo display. The constructor turns each URI string into an Avalonia
 * ResourceInclude. Both strings must therefore be valid absolute URIs, or the Uri constructor
 * throws.
 */
using Avalonia.Markup.Xaml.Styling;
using OcctCore.Models.Settings;
using OcctCore.Models.VersionUpdate;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace OcctCoreGui.Models.Theme;

public class OcctTheme
{
    [NotNull] public SkinEnum SkinEnum { get; }
    [NotNull] public ResourceInclude Resources { get; }
    [NotNull] public string ResourcesUri { get; }
    [NotNull] public ResourceInclude FontResources { get; }
    [NotNull] public string FontResourcesUri { get; }
    public List<OcctEdition> RestrictToEditions { get; }
    public bool IsPrivate { get; }
    public bool RestrictAccess { get; }
    public bool ShowLogoInMainWindow { get; }

    public OcctTheme(
        SkinEnum skinEnum,
        [NotNull] string resourceUri,
        [NotNull] string fontUri,
        bool restrictAccess,
        List<OcctEdition> restrictToEditions,
        bool isPrivate,
        bool showLogoInMainWindow)
    {
        SkinEnum = skinEnum;
        RestrictAccess = restrictAccess;
        // A null edition list becomes an empty one, so callers can enumerate it without a null
        // check.
        RestrictToEditions = restrictToEditions ?? new List<OcctEdition>();
        IsPrivate = isPrivate;
        ResourcesUri = resourceUri;
        FontResourcesUri = fontUri;
        // The same URI serves as both base and Source, so the include resolves against its own
        // location.
        Resources = new ResourceInclude(new Uri(resourceUri))
        {
            Source = new Uri(resourceUri)
        };

        FontResources = new ResourceInclude(new Uri(fontUri))
        {
            Source = new Uri(fontUri)
        };
        ShowLogoInMainWindow = showLogoInMainWindow;
    }
}
