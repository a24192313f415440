/*
 * Supplies the user-facing texts in two languages from one static class: a process-wide current
 * language, an event raised when it is set, and a long list of read-only string properties. Each
 * string property compares CurrentLanguage with Dutch on every read. It returns its first literal
 * for Dutch and its second, English, literal for any other value, so no text is cached and the
 * result always matches the language at the moment of the read. Setting CurrentLanguage stores the
 * value first and then raises LanguageChanged, so subscribers that re-read properties in their
 * handlers get the new texts. Some properties are composite-format templates with {0} or {1} slots
 * for string.Format, and some are lowercase word fragments for the caller to join into longer
 * messages.
 */
using System;

namespace Obtevia
{
    /// <summary>
    /// Being static, the class holds a single language setting shared by the whole process. No
    /// instance can carry a language of its own, so every reader sees the same choice at any
    /// moment.
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// English is declared first and so has the value 0, which makes it the default of any
        /// unassigned Language variable or field; Dutch is 1. Every string property tests only for
        /// Dutch, so any other value yields the English text, including an integer cast to Language
        /// that matches no member (for example (Language)7). Adding a third member would also yield
        /// English until each property's ternary is extended.
        /// </summary>
        public enum Language { English, Dutch };

        /// <summary>
        /// Left unassigned, so it starts as the enum default, English, until the setter first runs.
        /// Writing this field directly would change the texts without raising LanguageChanged, so
        /// assignments should go through CurrentLanguage.
        /// </summary>
        private static Language _currentLanguage;
        /// <summary>
        /// Read by every string property on each access, so a change takes effect for all texts
        /// read afterwards. Strings already copied into labels or variables keep the old language
        /// until they are read again, which is what LanguageChanged subscribers are for.
        /// </summary>
        public static Language CurrentLanguage
        {
            // Returns the stored field with no side effects, so the cost of every text lookup is
            // one field read, one comparison and the selection of a literal.
            get { return _currentLanguage; }
            // The field is assigned before the event fires, so any handler that reads a string
            // property already gets the new language. There is no comparison with the previous
            // value: assigning the language that is already current still raises the event and
            // makes subscribers refresh.
            set
            {
                _currentLanguage = value;
                // The null-conditional call does nothing when no handler is subscribed, and it
                // reads the delegate once, so the null check and the call use the same invocation
                // list. Handlers run synchronously on the calling thread in subscription order. If
                // one throws, later handlers are skipped and the exception leaves the setter with
                // the new language already stored.
                LanguageChanged?.Invoke();
            }
        }

        /// <summary>
        /// Carries no arguments, so a handler learns the new language only by reading
        /// CurrentLanguage or the string properties. Because the event is static, its delegate
        /// keeps each subscribed handler's target object reachable for the life of the process
        /// unless the handler is removed with -=.
        /// </summary>
        public static event Action LanguageChanged;

        /// <summary>
        /// Shows the shape every property below follows: the first literal is the Dutch text and
        /// the second the English text. For example, with CurrentLanguage set to Dutch this returns
        /// the Dutch sentence, and with English the English one. The @ prefix makes a verbatim
        /// literal, where a backslash is an ordinary character; a line break must come from a
        /// regular literal with \n, as a few properties below use.
        /// </summary>
        public static string NoGeometryFound => CurrentLanguage == Language.Dutch ? @"Geen geometry gevonden voor product" : @"No geometry found for product";
        /// <summary>
        /// The sentence ends with the word product and holds no placeholder, so it cannot name
        /// which product is meant; any identification has to be added by the caller around the
        /// returned text.
        /// </summary>
        public static string CouldNotDetectLayerStructure => CurrentLanguage == Language.Dutch ? @"Kon geen eenvoudige lagenstructuur detecteren voor product" : @"Could not detect simple layer structure for product";
        public static string TessellatedGeometry => CurrentLanguage == Language.Dutch ? @"Getrianguleerde geometrie tegengekomen" : @"Tessellated geometry encountered";
        /// <summary>
        /// ProceduresAddLayerNeedsSplit further down states the same condition in shorter words.
        /// Each property is an independent pair of literals, so editing one wording leaves the
        /// other unchanged.
        /// </summary>
        public static string AddLayerNeedsSplit => CurrentLanguage == Language.Dutch ? @"Product heeft een impliciete lagenstructuur. Splits het vooraleer nieuwe lagen toe te voegen." : @"Product has an implicit layer structure. Split it before adding new layers.";
        /// <summary>
        /// A C# string literal may be any length on one line. A verbatim literal could also be
        /// wrapped across several source lines, but the line break would then become part of the
        /// returned text, so long messages stay on one line.
        /// </summary>
        public static string AddRoomLayerStartElement => CurrentLanguage == Language.Dutch ? @"Kan geen afwerkingslaag voor kamer plaatsen op basis van geselecteerd product. Klik ergens op een vloerplaat of een muur." : @"Cannot start room finish layer adding from the selected product. Click somewhere on a slab or a wall.";
        public static string AddRoomLayerFailedRoomDetection => CurrentLanguage == Language.Dutch ? @"Kan geen kamer vinden op basis van het aangeduide product" : @"Cannot determine a room from the given product.";
        /// <summary>
        /// Each ConnectLayers message names one unsupported case of connecting products, parallel
        /// or by orientation. They share no text, so a further case needs its own property with
        /// both literals.
        /// </summary>
        public static string ConnectLayersParallelProducts => CurrentLanguage == Language.Dutch ? @"Kan geen parallelle producten connecteren" : @"Cannot connect parallel products";
        public static string ConnectLayersOrientationError => CurrentLanguage == Language.Dutch ? @"Kan de orientatie van de connectie niet bepalen" : @"Cannot determine connection orientation";
        public static string ConnectLayersHorizontalVertical => CurrentLanguage == Language.Dutch ? @"Een horizontaal product connecteren met een verticaal product, wordt niet ondersteund" : @"Connecting a horizontal product to a vertical procuct is not supported";
        public static string ConnectLayersHorizontalHorizontal => CurrentLanguage == Language.Dutch ? @"Twee horizontale producten connecteren, wordt niet ondersteund" : @"Connecting two horizontal products is not supported";
        public static string ConnectLayersVerticalHorizontalLType => CurrentLanguage == Language.Dutch ? @"L-connectie tussen een verticaal en een horizontaal product wordt niet ondersteund" : @"L-connection between a vertical and a horizontal product is not supported";
        /// <summary>
        /// Three distinct states of a product's layer structure have their own messages: no layer
        /// structure at all, already made up of several parts, and not yet split into layers.
        /// </summary>
        public static string SplitLayersNoLayerSet => CurrentLanguage == Language.Dutch ? @"Product heeft geen lagenstructuur" : @"Product does not have a layer structure";
        public static string SplitLayersAlreadySplit => CurrentLanguage == Language.Dutch ? @"Product bestaat al uit meerdere onderdelen" : @"Product is already made up of several parts";
        public static string FlipLayersNotSplit => CurrentLanguage == Language.Dutch ? @"Product is nog niet in lagen gesplitst" : @"Product has not been split in layers";
        /// <summary>
        /// The five calculation-failure messages are complete sentences without placeholders, so
        /// they cannot say which element or value failed; any such detail has to be appended by the
        /// caller.
        /// </summary>
        public static string AreaCalculationFailed => CurrentLanguage == Language.Dutch ? @"Kon geen oppervlakte berekenen" : @"Could not calculate area";
        public static string LengthCalculationFailed => CurrentLanguage == Language.Dutch ? @"Kon geen lengte berekenen" : @"Could not calculate length";
        public static string MassCalculationFailed => CurrentLanguage == Language.Dutch ? @"Kon geen massa berekenen" : @"Could not calculate mass";
        public static string OpeningAreaCalculationFailed => CurrentLanguage == Language.Dutch ? @"Kon geen oppervlakte voor de opening berekenen" : @"Could not calculate opening area";
        public static string VolumeCalculationFailed => CurrentLanguage == Language.Dutch ? @"Kon geen volume berekenen" : @"Could not calculate volume";
        /// <summary>
        /// A lowercase fragment with no leading or trailing space in either language. A caller
        /// joining it after a name must add the separating space itself; for example "Export" + " "
        /// + Failed gives "Export failed" in English and "Export is mislukt" in Dutch.
        /// </summary>
        public static string Failed => CurrentLanguage == Language.Dutch ? @"is mislukt" : @"failed";
        public static string HadMinorIssues => CurrentLanguage == Language.Dutch ? @" stuitte op kleine onregelmatigheden" : @"encountered minor irregulaties";

        /// <summary>
        /// Two empty-state texts for the same panel: this one tells the user how to add codes,
        /// while the ReadOnly variant on the next line only states that nothing is classified.
        /// Choosing between them is left to the caller.
        /// </summary>
        public static string CodificationPanelEmptyState => CurrentLanguage == Language.Dutch ? @"Er is nog niets geclassificeerd. Gebruik de classificeer procedure om classificaties toe te voegen." : @"Nothing is codified yet. Use the codify procedure to add classification codes.";
        public static string CodificationPanelEmptyStateReadOnly => CurrentLanguage == Language.Dutch ? @"Er is niets geclassificeerd." : @"Nothing is codified.";
        public static string CodificationPanelCalculating => CurrentLanguage == Language.Dutch ? @"Berekenen..." : @"Calculating...";
        /// <summary>
        /// Composite-format template: pass the search text as argument 0. For example
        /// string.Format(CodificationPanelNoResults, "door") puts door between the &lt;b&gt; and
        /// &lt;/b&gt; tags, which stay in the result for the display to interpret. The English
        /// literal is a regular string, so \n becomes a line break before the second sentence; the
        /// Dutch verbatim literal keeps both sentences on one line.
        /// </summary>
        public static string CodificationPanelNoResults => CurrentLanguage == Language.Dutch ? @"Geen zoekresultaten gevonden voor <b>{0}</b>. Probeer opnieuw met een andere zoekopdracht." : "No search results found for <b>{0}</b>. \nTry again with another search.";
        /// <summary>
        /// The same loading texts are returned by ExploreLoading, FloorsLoading, InspectLoading and
        /// Loading. Each is a separate literal, so a change of wording has to be repeated in each
        /// property that should follow it.
        /// </summary>
        public static string CodifyLoading => CurrentLanguage == Language.Dutch ? @"Aan het laden…" : @"Loading…";
        public static string ClassifySaving => CurrentLanguage == Language.Dutch ? @"Aan het opslaan…" : @"Saving…";
        public static string CodifyExplanation => CurrentLanguage == Language.Dutch ? @"Deze procedure laat je toe om elementen te classificeren door een classificatiecode te selecteren uit de gekozen classificatiebibliotheek." : @"Assign classification codes to parts in the model. ";
        public static string ChangeReclassifyExplanation => CurrentLanguage == Language.Dutch ? @"Deze procedure laat je toe om elementen te herclassificeren." : @"Change the class of a part to any predefined IFC class. ";
        public static string ClassifySelectParts => CurrentLanguage == Language.Dutch ? @"Selecteer elementen" : @"Select parts";
        public static string ClassifySelectClassificationCode => CurrentLanguage == Language.Dutch ? @"Classificatiecode" : @"Classification code";
        public static string ClassifySelectClassification => CurrentLanguage == Language.Dutch ? @"Classificatie" : @"Classification code";
        public static string ClassifySelectPredefinedType => CurrentLanguage == Language.Dutch ? @"Voorgedefinieerde type" : @"Predefined type";
        public static string ClassifyApply => CurrentLanguage == Language.Dutch ? @"Classificeer elementen" : @"Classify elements";
        public static string ClassifyShowQuantities => CurrentLanguage == Language.Dutch ? @"Toon hoeveelheden" : @"Show quantities";
        public static string ClassifyChooseClassification => CurrentLanguage == Language.Dutch ? @"Kies classificatiecode" : @"Choose code";
        /// <summary>
        /// A lowercase phrase with no surrounding spaces, for placing between two other texts; for
        /// example name + " " + ClassifiedAs + " " + code gives "name classified as code".
        /// </summary>
        public static string ClassifiedAs => CurrentLanguage == Language.Dutch ? @"geclassificeerd als" : @"classified as";
        /// <summary>
        /// Returns the same literals as ClassifySelectPredefinedType but is an independent
        /// property; changing either one does not affect the other.
        /// </summary>
        public static string ReclassifySelectPredefinedType => CurrentLanguage == Language.Dutch ? @"Voorgedefinieerde type" : @"Predefined type";

        /// <summary>
        /// Progress texts in this and the following lines end in the single ellipsis character …,
        /// which counts as one character. Other properties use three full stops, which count as
        /// three, so text width differs between the two styles.
        /// </summary>
        public static string ExploreLoading => CurrentLanguage == Language.Dutch ? @"Aan het laden…" : @"Loading…";
        public static string ExploreSearching => CurrentLanguage == Language.Dutch ? @"Aan het zoeken…" : @"Searching…";
        public static string ExploreSearchingMore => CurrentLanguage == Language.Dutch ? @"Meer resultaten aan het zoeken…" : @"Searching for more results…";
        public static string ExplorePanelTypeOrSelectCategory => CurrentLanguage == Language.Dutch ? @"Typ of selecteer categorie" : @"Type or select category";
        public static string ExplorePanelCopyToClipboard => CurrentLanguage == Language.Dutch ? @"Kopieer naar het klembord" : @"Copy to clipboard";
        public static string ExplorePanelCopied => CurrentLanguage == Language.Dutch ? @"Gekopieerd!" : @"Copied!";
        public static string ExplorerPanelCopyLink => CurrentLanguage == Language.Dutch ? @"Kopieer link van geselecteerde view" : @"Copy link of selected view";
        /// <summary>
        /// Identical in both literals to CodificationPanelNoResults, including the {0} slot inside
        /// &lt;b&gt; tags for the search term and the \n that appears only in the English literal.
        /// </summary>
        public static string ExplorePanelNoResults => CurrentLanguage == Language.Dutch ? @"Geen zoekresultaten gevonden voor <b>{0}</b>. Probeer opnieuw met een andere zoekopdracht." : "No search results found for <b>{0}</b>. \nTry again with another search.";
        /// <summary>
        /// The quotation marks inside are typographic curly quotes, which a verbatim literal can
        /// hold as they are. A straight double quote would have to be written as "" inside @"...".
        /// </summary>
        public static string ExplorePanelEmptyState => CurrentLanguage == Language.Dutch ? @"Gebruik de tegels om het model te exploreren en te zoeken. Gebruik het zoekveld door bijvoorbeeld “wall concrete” te typen." : @"Use the tiles to explore and search your model. You can also use the search box by typing for example “wall concrete”";
        public static string ExplorePanelTypeOrSelect => CurrentLanguage == Language.Dutch ? @"Typ of selecteer" : @"Type or select";
        /// <summary>
        /// Count template whose companion ExplorePanelPart on the next line is a fixed text for
        /// exactly one, so the caller picks by count. For example string.Format(ExplorePanelParts,
        /// 5) gives "5 parts" or "5 onderdelen", while a count of 1 should use ExplorePanelPart to
        /// get "1 part" rather than "1 parts".
        /// </summary>
        public static string ExplorePanelParts => CurrentLanguage == Language.Dutch ? @"{0} onderdelen" : @"{0} parts";
        public static string ExplorePanelPart => CurrentLanguage == Language.Dutch ? @"1 onderdeel" : @"1 part";
        public static string ExplorePanelMultiSelect => CurrentLanguage == Language.Dutch ? @"Selecteer meerdere tegelijk" : @"Select multiple";
        public static string ExplorePanelSelectAll => CurrentLanguage == Language.Dutch ? @"Selecteer alles" : @"Select all";
        public static string ExplorePanelCancel => CurrentLanguage == Language.Dutch ? @"Annuleer" : @"Cancel";
        public static string ExplorePanelSearch => CurrentLanguage == Language.Dutch ? @"Zoek" : @"Search";

        /// <summary>
        /// Three progress texts for the floor view, all ending in the single ellipsis character,
        /// none with a placeholder.
        /// </summary>
        public static string FloorsClearingSection => CurrentLanguage == Language.Dutch ? @"Aan het verwijderen…" : @"Clearing…";
        public static string FloorsSectioning => CurrentLanguage == Language.Dutch ? @"Snede aan het voorbereiden…" : @"Sectioning…";
        public static string FloorsLoading => CurrentLanguage == Language.Dutch ? @"Aan het laden…" : @"Loading…";
        public static string HelpPanelWelcomeText => CurrentLanguage == Language.Dutch ? @"Laten we beginnen." : @"As this is probably your first time here, let’s get you started. ";
        public static string HelpPanelWelcomeTo => CurrentLanguage == Language.Dutch ? @"Welkom bij Obtevia" : @"Welcome to Obtevia";
        public static string HelpPanelLookAround => CurrentLanguage == Language.Dutch ? @"rondkijken" : @"look around";
        /// <summary>
        /// Several help-panel labels, such as this one, HelpPanelPressAndRotate, HelpPanelZoom,
        /// HelpPanelPan, HelpPanelBoxSelect and HelpPanelHelp, return the same literal in both
        /// branches. Giving one of them a distinct Dutch text means editing only its first literal.
        /// </summary>
        public static string HelpPanelPov => CurrentLanguage == Language.Dutch ? @"pov" : @"pov";
        /// <summary>
        /// Lowercase gesture and mouse-button phrases with no placeholders or end punctuation; they
        /// read as parts of a line rather than as full sentences.
        /// </summary>
        public static string HelpPanelLeftClickAndDrag => CurrentLanguage == Language.Dutch ? @"linkerklik en trekken" : @"left click and drag";
        public static string HelpPanelOrbit => CurrentLanguage == Language.Dutch ? @"draaien" : @"orbit";
        public static string HelpPanelRightClick => CurrentLanguage == Language.Dutch ? @"rechterklik" : @"right mouse button";
        public static string HelpPanelPressAndRotate => CurrentLanguage == Language.Dutch ? @"press and rotate" : @"press and rotate";
        public static string HelpPanelDragWithTwoFingers => CurrentLanguage == Language.Dutch ? @"versleep met twee vingers" : @"drag with two fingers";
        public static string HelpPanelPinchWithTwoFingers => CurrentLanguage == Language.Dutch ? @"knijp met twee vingers" : @"pinch with two fingers";
        public static string HelpPanelSwipeInTheDirection => CurrentLanguage == Language.Dutch ? @"veeg in de richting" : @"swipe in the direction";
        public static string HelpPanelTap => CurrentLanguage == Language.Dutch ? @"tik" : @"tap";
        public static string HelpPanelDoubleTap => CurrentLanguage == Language.Dutch ? @"dubbeltik" : @"double tap";
        public static string HelpPanelCtrlRightClick => CurrentLanguage == Language.Dutch ? @"Ctrl + rechterklik" : @"Ctrl + right mouse button";
        public static string HelpPanelZoom => CurrentLanguage == Language.Dutch ? @"zoom" : @"zoom";
        public static string HelpPanelPan => CurrentLanguage == Language.Dutch ? @"pan" : @"pan";
        public static string HelpPanelSelect => CurrentLanguage == Language.Dutch ? @"selecteer" : @"select";
        public static string HelpPanelLeftClick => CurrentLanguage == Language.Dutch ? @"linkerklik" : @"left mouse button";
        public static string HelpPanelSubSelection => CurrentLanguage == Language.Dutch ? @"subselectie" : @"sub selection";
        public static string HelpPanelLeftDoubleClick => CurrentLanguage == Language.Dutch ? @"linkerklik en vasthouden" : @"double left mouse button";
        public static string HelpPanelLeftAndDrag => CurrentLanguage == Language.Dutch ? @"linkerklik, vasthouden en trekken" : @"left mouse button and drag";
        public static string HelpPanelMiddleClickDrag => CurrentLanguage == Language.Dutch ? @"middelklik en trekken" : @"middle click and drag";
        public static string HelpPanelMiddleClick => CurrentLanguage == Language.Dutch ? @"middelklik" : @"middle mouse button";
        public static string HelpPanelLeftClickHoldDrag => CurrentLanguage == Language.Dutch ? @"linkerklik, vasthouden en trekken" : @"left click hold and drag";
        public static string HelpPanelBoxSelect => CurrentLanguage == Language.Dutch ? @"box select" : @"box select";
        /// <summary>
        /// Two-slot template. For example string.Format(HelpPanelPage, 2, 5) gives "2 of 5" or "2
        /// van 5". Supplying only one argument makes string.Format throw FormatException, because
        /// {1} then refers to a missing argument.
        /// </summary>
        public static string HelpPanelPage => CurrentLanguage == Language.Dutch ? @"{0} van {1}" : @"{0} of {1}";
        public static string HelpPanelNext => CurrentLanguage == Language.Dutch ? @"Volgende" : @"Next";
        public static string HelpPanelShowOnStartup => CurrentLanguage == Language.Dutch ? @"Tonen bij opstarten" : @"Show on startup";
        public static string HelpPanelDontShowAgain => CurrentLanguage == Language.Dutch ? @"Niet meer tonen" : @"Don't show again";
        public static string HelpPanelGotIt => CurrentLanguage == Language.Dutch ? @"Begrepen!" : @"Got it!";
        /// <summary>
        /// Help-panel entries come as pairs of a short capitalised title and a full-sentence
        /// description ending in a full stop. Titles and descriptions are separate properties, so
        /// each pair has to be kept consistent by hand.
        /// </summary>
        public static string HelpPanelExplore => CurrentLanguage == Language.Dutch ? @"Verken" : @"Explore";
        public static string HelpPanelSectionAFloor => CurrentLanguage == Language.Dutch ? @"Ga direct naar een gesneden versie van een verdieping." : @"Section a floor or a custom elevation.";
        public static string HelpPanelSection => CurrentLanguage == Language.Dutch ? @"Sectie" : @"Section";
        public static string HelpPanelPrevNextView => CurrentLanguage == Language.Dutch ? @"Undo/redo" : @"Undo/redo";
        public static string HelpPanelGoToPrevNextViewOfModel => CurrentLanguage == Language.Dutch ? @"Ga naar de volgende of vorige (gegenereerde) view van je model." : @"Undo or Redo your changes, selections, isolated views and more.";
        public static string HelpPanelScopeMode => CurrentLanguage == Language.Dutch ? @"Isoleer" : @"Isolate";
        public static string HelpPanelSetSelectionIsolationAsScope => CurrentLanguage == Language.Dutch ? @"Isoleer een selectieset." : @"Set a selection in isolation.";
        public static string HelpPanelExploreYourModel => CurrentLanguage == Language.Dutch ? @"Verken de data in je model." : @"Explore the data of your model.";
        public static string HelpPanelFacilitatesHovering => CurrentLanguage == Language.Dutch ? @"Maakt hoveren en selecteren beschikbaar voor touch toestellen." : @"Facilitates hovering and selection on touch devices.";
        public static string HelpPanelHoverMode => CurrentLanguage == Language.Dutch ? @"Hover modus" : @"Hover mode";
        public static string HelpPanelHelp => CurrentLanguage == Language.Dutch ? @"Help" : @"Help";
        public static string HelpPanelOpensThisPanel => CurrentLanguage == Language.Dutch ? @"Opent dit paneel." : @"Opens this panel.";
        public static string HelpPanelStorage => CurrentLanguage == Language.Dutch ? @"Opslag" : @"Storage";
        public static string HelpPanelCollaborateWithOtherMembers => CurrentLanguage == Language.Dutch ? @"Werk samen met andere leden en maak je veranderingen publiek." : @"Collaborate with other members and publish your changes.";
        public static string HelpPanelAccount => CurrentLanguage == Language.Dutch ? @"Account en instellingen" : @"Account and settings";
        /// <summary>
        /// This property and HelpPanelChangeVisualAndOtherSettings on the next line return the same
        /// pair of literals. They are separate members, so callers bound to one are unaffected by
        /// edits to the other.
        /// </summary>
        public static string HelpPanelAccountExplanation => CurrentLanguage == Language.Dutch ? @"Verander visuele en andere instellingen om je ervaring te optimaliseren." : @"Change visual and other settings to optimise your experience.";
        public static string HelpPanelChangeVisualAndOtherSettings => CurrentLanguage == Language.Dutch ? @"Verander visuele en andere instellingen om je ervaring te optimaliseren." : @"Change visual and other settings to optimise your experience.";
        public static string HelpPanelTools => CurrentLanguage == Language.Dutch ? @"Gereedschap" : @"Tools";
        public static string HelpPanelAccessToSolidModelling => CurrentLanguage == Language.Dutch ? @"Krijg toegang tot een volledige solid modelling toolbox." : @"Access a complete solid modelling toolbox.";
        public static string HelpPanelProcedures => CurrentLanguage == Language.Dutch ? @"Procedures" : @"Procedures";
        public static string HelpPanelStartProceduresToAutomate => CurrentLanguage == Language.Dutch ? @"Start procedures om repetitieve taken te automatiseren." : @"Start procedures to automate repetitive tasks.";
        public static string HelpPanelExploreModelUsing => CurrentLanguage == Language.Dutch ? @"Verken je model door op voorhand gedefinieerde of zelf gedefineerde zoektermen te gebruiken." : @"Explore your model by using predefined or custom search terms.";
        public static string HelpPanelInspect => CurrentLanguage == Language.Dutch ? @"Inspecteer" : @"Inspect";
        public static string HelpPanelInspectAndShowData => CurrentLanguage == Language.Dutch ? @"Inspecteer en toon data of eigenschappen van de geselecteerde entiteiten." : @"Inspect and show data or properties of your selected entities.";
        public static string HelpPanelClassifications => CurrentLanguage == Language.Dutch ? @"Classificaties" : @"Classifications";
        public static string HelpPanelGetOverviewOfClassifications => CurrentLanguage == Language.Dutch ? @"Krijg een overzicht van de geclassificeerde elementen in je model." : @"Get an overview of the classified elements in your model.";

        /// <summary>
        /// The cancel label here repeats ExplorePanelCancel and CancelChanges; all three are
        /// independent literals.
        /// </summary>
        public static string InspectLoading => CurrentLanguage == Language.Dutch ? @"Aan het laden…" : @"Loading…";
        public static string InspectEmptyState => CurrentLanguage == Language.Dutch ? @"Selecteer één of meer elementen om ze te inspecteren." : @"Please select one or more elements to inspect them.";
        public static string InspectApply => CurrentLanguage == Language.Dutch ? @"Toepassen" : @"Apply";
        public static string InspectCancel => CurrentLanguage == Language.Dutch ? @"Annuleer" : @"Cancel";
        /// <summary>
        /// The English literal is a regular string, so \r\n becomes a carriage return and line feed
        /// and splits the message over two lines. The Dutch verbatim literal has no line break.
        /// </summary>
        public static string InspectEmptyPropertyState => CurrentLanguage == Language.Dutch ? @"Selecteer een tegel bovenaan om de eigenschappen van de geselecteerde elementen te tonen." : "Please select a subentity of your selection \r\nto inspect.";
        /// <summary>
        /// Only the Dutch literal contains {0}. string.Format ignores arguments that no placeholder
        /// uses, so formatting with the filter text works in either language, and the English
        /// message simply leaves the text out.
        /// </summary>
        public static string InspectPanelNoFilterResults => CurrentLanguage == Language.Dutch ? @"Geen zoekresultaten gevonden voor <b>{0}</b>. Probeer opnieuw met een andere zoekopdracht." : @"No results found. Try again with another filter.";
        /// <summary>
        /// Both literals are templates with {0} inside &lt;b&gt; tags, so this must be passed
        /// through string.Format before display; shown unformatted, the braces and the digit appear
        /// in the text.
        /// </summary>
        public static string InspectPanelNoResults => CurrentLanguage == Language.Dutch ? @"Geen zoekresultaten gevonden voor <b>{0}</b>. Probeer opnieuw met een andere zoekopdracht." : @"No search results found for <b>{0}</b>. Try again with another search.";
        public static string InspectPanelNoData => CurrentLanguage == Language.Dutch ? @"Er is geen data beschikbaar voor deze elementen." : @"There is no data for these elements.";
        public static string InspectPanelAttributes => CurrentLanguage == Language.Dutch ? @"Attributes" : @"Attributes";
        public static string InspectPanelRelations => CurrentLanguage == Language.Dutch ? @"Relaties" : @"Relations";
        public static string InspectPanelProperties => CurrentLanguage == Language.Dutch ? @"Eigenschappen" : @"Properties";
        /// <summary>
        /// Single-value and all-values variants of the edit and clear actions are separate
        /// properties, so the caller chooses the singular or plural wording.
        /// </summary>
        public static string InspectPanelEditAll => CurrentLanguage == Language.Dutch ? @"Pas alle waarden aan" : @"Edit all values";
        public static string InspectPanelEdit => CurrentLanguage == Language.Dutch ? @"Pas waarde aan" : @"Edit value";
        public static string InspectPanelClear => CurrentLanguage == Language.Dutch ? @"Verwijder waarde" : @"Clear value";
        public static string InspectPanelClearAll => CurrentLanguage == Language.Dutch ? @"Verwijder alle waarden" : @"Clear all values";
        public static string InspectPanelRemove => CurrentLanguage == Language.Dutch ? @"Verwijder eigenschap" : @"Remove property";


        /// <summary>
        /// Navigator labels; several mirror help-panel entries (NavigatorSection returns the same
        /// pair as HelpPanelSection) but are independent literals.
        /// </summary>
        public static string NavigatorHover => CurrentLanguage == Language.Dutch ? @"Hover" : @"Hover";
        public static string NavigatorNavigate => CurrentLanguage == Language.Dutch ? @"Navigeer" : @"Navigate";
        public static string NavigatorGoBack => CurrentLanguage == Language.Dutch ? @"Ga terug" : @"Go back";
        public static string NavigatorExplore => CurrentLanguage == Language.Dutch ? @"Verken" : @"Explore";
        public static string NavigatorGoForward => CurrentLanguage == Language.Dutch ? @"Ga verder" : @"Go forward";
        public static string NavigatorScope => CurrentLanguage == Language.Dutch ? @"Verander scope" : @"Change scope";
        public static string NavigatorCreateSection => CurrentLanguage == Language.Dutch ? @"Maak sectie" : @"Create section";
        public static string NavigatorConfirmSection => CurrentLanguage == Language.Dutch ? @"Bevestig sectie" : @"Confirm section";
        public static string NavigatorEditSection => CurrentLanguage == Language.Dutch ? @"Editeer sectie" : @"Edit section";
        public static string NavigatorClearSection => CurrentLanguage == Language.Dutch ? @"Wis sectie" : @"Clear section";
        public static string NavigatorPov => CurrentLanguage == Language.Dutch ? @"Wissel naar orbit" : @"Toggle first person or orbit";
        public static string NavigatorSection => CurrentLanguage == Language.Dutch ? @"Sectie" : @"Section";

        /// <summary>
        /// Three distinct outcomes of opening a model each have their own complete sentence without
        /// a placeholder: model not found, no access, and not logged in.
        /// </summary>
        public static string OpenLoadingModels => CurrentLanguage == Language.Dutch ? @"Modellen worden geladen…" : @"Loading Models…";
        public static string OpenModelNotFound => CurrentLanguage == Language.Dutch ? @"Model niet gevonden" : @"Model not found";
        public static string OpenModelNoAccess => CurrentLanguage == Language.Dutch ? @"U heeft geen toegang tot het model" : @"You have no access to the model";
        public static string OpenModelNotLoggedIn => CurrentLanguage == Language.Dutch ? @"U moet inloggen om dit model te zien." : @"You need to log in to see this model.";
        /// <summary>
        /// Template whose {0} is the model name. For example
        /// string.Format(OpenVisualizingModelName, "Site") gives "Visualizing Site…" in English and
        /// "Aan het visualiseren Site…" in Dutch.
        /// </summary>
        public static string OpenVisualizingModelName => CurrentLanguage == Language.Dutch ? @"Aan het visualiseren {0}…" : @"Visualizing {0}…";
        /// <summary>
        /// The English literal places {0} before the word models, so it reads as a number, as in
        /// "Visualizing 3 models…". The Dutch literal has the same form as
        /// OpenVisualizingModelName. Either way the caller passes one argument.
        /// </summary>
        public static string OpenVisualizingProjectName => CurrentLanguage == Language.Dutch ? @"Aan het visualiseren {0}…" : @"Visualizing {0} models…";
        public static string OpenLoadingModelsData => CurrentLanguage == Language.Dutch ? @"Modelgegevens worden geladen…" : @"Loading data…";
        public static string Loading => CurrentLanguage == Language.Dutch ? @"Aan het laden…" : @"Loading…";

        public static string ProceduresUnknownError => CurrentLanguage == Language.Dutch ? @"Er is een onbekende fout opgetreden" : @"An unknown error occurred";
        /// <summary>
        /// Progress texts for transforming, copying and moving a model, which end in the ellipsis
        /// character in Dutch and in three full stops in English.
        /// </summary>
        public static string ProceduresMoving => CurrentLanguage == Language.Dutch ? @"Selectie wordt verplaatst…" : @"Transforming...";
        public static string ProceduresCopying => CurrentLanguage == Language.Dutch ? @"Selectie wordt gekopieerd…" : @"Copying...";
        public static string ProceduresModelMoving => CurrentLanguage == Language.Dutch ? @"Actief model wordt verplaatst…" : @"Moving active model...";

        public static string ProceduresPushpulling => CurrentLanguage == Language.Dutch ? @"Aan het laden…" : @"Loading...";
        public static string ProceduresPushPull => CurrentLanguage == Language.Dutch ? @"Push/Pull" : @"Push/Pull";
        public static string ProceduresPushPullExplanation => CurrentLanguage == Language.Dutch ? @"Push/Pull" : @"Push and pull on faces of parts to make them larger or smaller. ";

        //Subtract
        public static string ProceduresSubtract => CurrentLanguage == Language.Dutch ? @"Aftrekken" : @"Subtract";
        /// <summary>
        /// The English explanation describes a two-stage selection: parts to modify (highlighted
        /// green), Enter, then parts to subtract (highlighted blue). The Dutch literal is a
        /// one-sentence summary without those steps.
        /// </summary>
        public static string ProceduresSubtractExplanation => CurrentLanguage == Language.Dutch ? @"Trek een set producten geometrisch af van een andere" : @"Subtract one selection set from another. First, select the parts you wish to modify, these will be highlighted in green. When this selection is complete, press Enter and select the parts you wish to subtract from the first set. These will be highlighted in blue. ";
        public static string SelectSubtractors => CurrentLanguage == Language.Dutch ? @"Selecteer aftrekkers" : @"Select subtractors";
        public static string ProceduresBooleanError => CurrentLanguage == Language.Dutch ? @"Booleaanse bewerking is mislukt" : @"Boolean operation has been failed";

        //Slice and slice by face
        public static string ProceduresSlice => CurrentLanguage == Language.Dutch ? @"Slice" : @"Slice";
        /// <summary>
        /// Both branches hold the same English instructions, and ProceduresSliceByFaceExplanation
        /// repeats the full text. Each is a separate literal to edit.
        /// </summary>
        public static string ProceduresSliceExplanation => CurrentLanguage == Language.Dutch ? @"Slice a selection set by one or more surfaces. First, select the parts you wish to slice and press Enter. Then, click a surface parallel to the desired slicing plane, and (optionally) modify this slicing plane by dragging the manipulator. Optionally, press Ctrl+D repeatedly to create multiple slicing planes. " : @"Slice a selection set by one or more surfaces. First, select the parts you wish to slice and press Enter. Then, click a surface parallel to the desired slicing plane, and (optionally) modify this slicing plane by dragging the manipulator. Optionally, press Ctrl+D repeatedly to create multiple slicing planes. ";
        public static string ProceduresSliceClickToSelectSurface => CurrentLanguage == Language.Dutch ? @"Click to select surface" : @"Click to select surface";
        public static string ProceduresSliceByFace => CurrentLanguage == Language.Dutch ? @"Slice by face" : @"Slice by face";
        public static string ProceduresSliceByFaceExplanation => CurrentLanguage == Language.Dutch ? @"Slice a selection set by one or more surfaces. First, select the parts you wish to slice and press Enter. Then, click a surface parallel to the desired slicing plane, and (optionally) modify this slicing plane by dragging the manipulator. Optionally, press Ctrl+D repeatedly to create multiple slicing planes. " : @"Slice a selection set by one or more surfaces. First, select the parts you wish to slice and press Enter. Then, click a surface parallel to the desired slicing plane, and (optionally) modify this slicing plane by dragging the manipulator. Optionally, press Ctrl+D repeatedly to create multiple slicing planes. ";
        /// <summary>
        /// Step prompt for the slice procedures; both literals are the same English text.
        /// </summary>
        public static string SelectSlicingSurfaces => CurrentLanguage == Language.Dutch ? @"Select slicing surfaces" : @"Select slicing surfaces";

        //Align faces
        public static string ProceduresAlignFaces => CurrentLanguage == Language.Dutch ? @"Align faces" : @"Align faces";
        public static string ProceduresAlignedFaced => CurrentLanguage == Language.Dutch ? @"Vlakken uitgelijnd" : @"Aligned faces";
        public static string ProceduresAlignFacesExplanation => CurrentLanguage == Language.Dutch ? @"Align one or more selected faces with a target." : @"Align one or more selected faces with a target.";
        /// <summary>
        /// Prompts for the two stages of aligning: source faces first, then a single target face.
        /// Both literals of each are English.
        /// </summary>
        public static string ProceduresAlignFacesSelectSourceFaces => CurrentLanguage == Language.Dutch ? @"Select source faces" : @"Select source faces";
        public static string ProceduresAlignFacesSelectTargetFace => CurrentLanguage == Language.Dutch ? @"Select target face" : @"Select target face";
        /// <summary>
        /// Progress text returning the same three-full-stop English literal in both branches, as
        /// ProceduresRemovingFaces does below.
        /// </summary>
        public static string ProceduresAligningFaces => CurrentLanguage == Language.Dutch ? @"Loading..." : @"Loading...";

        //Remove faces
        public static string ProceduresRemoveFaces => CurrentLanguage == Language.Dutch ? @"Remove faces" : @"Remove faces";
        public static string ProceduresRemoveFacesExplanation => CurrentLanguage == Language.Dutch ? @"" : @"";
        public static string ProceduresRemoveFacesSelectFaces => CurrentLanguage == Language.Dutch ? @"Select faces to remove" : @"Select faces to remove";
        public static string ProceduresRemovingFaces => CurrentLanguage == Language.Dutch ? @"Loading..." : @"Loading...";

        //General move and copy
        public static string ProceduresMoveConnected => CurrentLanguage == Language.Dutch ? @"Verplaats geconnecteerd" : @"Connected Move";
        public static string ProceduresMove => CurrentLanguage == Language.Dutch ? @"Verplaats" : @"Move";
        public static string ProceduresMoveExplanation => CurrentLanguage == Language.Dutch ? @"Verplaats" : @"Move and rotate parts. Choose whether to keep the moved parts connected to their environment.";
        public static string ProceduresCopy => CurrentLanguage == Language.Dutch ? @"Kopieer" : @"Copy";
        public static string ProceduresCopyExplanation => CurrentLanguage == Language.Dutch ? @"Kopieer" : @"Copy parts.";
        public static string ProceduresModelMove => CurrentLanguage == Language.Dutch ? @"Verplaats model" : @"Move model";

        //Exporting model selection
        public static string ProceduresExportingSelection => CurrentLanguage == Language.Dutch ? @"Selectie wordt geëxporteerd…" : @"Exporting Selection…";
        public static string ProceduresExportingSelectionelpToolTipSucceeded => CurrentLanguage == Language.Dutch ? @"Export geslaagd…" : @"Exporting succeeded";

        //Delete
        public static string ProceduresDeletingSelection => CurrentLanguage == Language.Dutch ? @"Selectie wordt verwijderd…" : @"Deleting Selection…";
        public static string ProceduresDelete => CurrentLanguage == Language.Dutch ? @"Verwijder" : @"Delete";
        public static string ProcedureDeleted => CurrentLanguage == Language.Dutch ? @"Verwijderd" : @"Deleted";
        /// <summary>
        /// Short past-tense words and phrases, some lowercase (opgeheven, vervangen met, replaced
        /// with) and some capitalised. This class does no joining, so spacing and word order are up
        /// to the caller.
        /// </summary>
        public static string ProcedureExploded => CurrentLanguage == Language.Dutch ? @"Ontploft" : @"Exploded";
        public static string Lifted => CurrentLanguage == Language.Dutch ? @"opgeheven" : @"Lifted";
        public static string Moved => CurrentLanguage == Language.Dutch ? @"Verplaatst" : @"Moved";
        public static string ReplacedWith => CurrentLanguage == Language.Dutch ? @"vervangen met" : @"replaced with";

        //Split into layers
        public static string ProceduresSplittingIntoLayers => CurrentLanguage == Language.Dutch ? @"Aan het splitsen in lagen…" : @"Splitting…";
        public static string ProceduresSplittedIntoLayers => CurrentLanguage == Language.Dutch ? @"In lagen gesplitst" : @"Split into layers";
        /// <summary>
        /// Both literals are English sentences, and they differ only in how the orientation choice
        /// is described.
        /// </summary>
        public static string ProceduresSplitIntoLayersDescription => CurrentLanguage == Language.Dutch ? @"Split walls into the layers present in the data model. Choose the orientation of the layer structure." : @"Split walls into the layers present in the data model. Click the preview to choose the orientation of the layer structure. ";
        public static string ProceduresSplitIntoLayers => CurrentLanguage == Language.Dutch ? @"Splits in Lagen" : @"Split into Layers";
        public static string ProceduresSplitIntoLayersPreview => CurrentLanguage == Language.Dutch ? @"Klik op een preview om de volgorde van de lagen om te draaien" : @"Click the split parts to flip.";
        /// <summary>
        /// Filter message for an object with one layer. ProceduresFlipLayersFilter and
        /// ProceduresStripToLayerSelectionFilter cover the same single-layer case for flipping and
        /// stripping.
        /// </summary>
        public static string ProceduresSplitIntoLayersFilter => CurrentLanguage == Language.Dutch ? @"Kan geen object met slechts 1 laag splitsen" : @"Can't split a single layered object";

        //Flip materials
        public static string ProceduresFlippingLayers => CurrentLanguage == Language.Dutch ? @"Lagen worden omgedraaid…" : @"Flipping…";
        public static string ProceduresFlipLayers => CurrentLanguage == Language.Dutch ? @"Draai lagen om" : @"Flip Layers";
        public static string ProceduresFlipLayersExplanation => CurrentLanguage == Language.Dutch ? @"Draai lagen om" : @"Flip the material layer order of walls, slabs and roofs consisting of multiple materials. ";


        //Strip to core
        public static string ProceduresAssigningCoreMaterial => CurrentLanguage == Language.Dutch ? @"Wordt vervangen door laag…" : @"Replacing…";
        public static string ProceduresAssignCore => CurrentLanguage == Language.Dutch ? @"Vervang door laag" : @"Replace with Layer";
        public static string ProceduresAssignCoreExplanation => CurrentLanguage == Language.Dutch ? @"Replace generic walls, slabs and roofs with a core material layer with a specific material and thickness." : @"Replace existing walls, slabs and roofs with a core material layer with a specific material and thickness. Click the preview to change the alignment if the thickness has changed. ";
        /// <summary>
        /// A singular filter text for one unsuitable element, with an All variant two lines down
        /// for a whole selection. The same pairing recurs in ProceduresConnectFilter and
        /// ProceduresConnectFilterAll.
        /// </summary>
        public static string ProceduresAssignCoreSelectionFilter => CurrentLanguage == Language.Dutch ? @"Selecteer een muur, vloerplaat of dak" : @"Select a wall, slab or roof.";
        public static string ProceduresEditableParts => CurrentLanguage == Language.Dutch ? @"Selecteer editeerbare elementen." : @"Select editable parts.";
        public static string ProceduresAssignCoreSelectionFilterAll => CurrentLanguage == Language.Dutch ? @"Alle elementen moeten muren, vloerplaten of daken zijn" : @"All elements should be walls, slabs or roofs";
        /// <summary>
        /// The figure 1 mm is written into both literals rather than formatted from a value, so a
        /// different limit means editing both strings.
        /// </summary>
        public static string ProceduresAssignCoreMinimalThickness => CurrentLanguage == Language.Dutch ? @"De dikte mag niet kleiner zijn dan 1 mm" : @"Thickness should not be under 1 mm";


        //Add material
        public static string ProceduresAddingLayer => CurrentLanguage == Language.Dutch ? @"Laag wordt toegevoegd…" : @"Adding…";
        public static string ProceduresAddLayerExplanation => CurrentLanguage == Language.Dutch ? @"Add a layer with a specific material and width. You can choose to let the layer flow through openings (e.g. doors) or not." : @"Add a layer with a specific material and width. You can choose to let the layer flow through openings (e.g. doors) or not.";
        /// <summary>
        /// This thickness message states the minimum as larger than 0 rather than as a fixed
        /// millimetre value; it is independent of ProceduresAssignCoreMinimalThickness.
        /// </summary>
        public static string ProceduresAddLayerMinimalThickness => CurrentLanguage == Language.Dutch ? @"De dikte moet groter zijn dan 0" : @"Thickness should be larger than 0";
        public static string ProceduresAddLayerFlowChoice => CurrentLanguage == Language.Dutch ? @"Geen keuze voor vloeien gemaakt" : @"No flow choice made";
        public static string ProceduresAddLayerClickOnProduct => CurrentLanguage == Language.Dutch ? @"Klik op een product om de gekozen laag toe te voegen" : @"Select parts";
        /// <summary>
        /// A shorter wording of AddLayerNeedsSplit near the top; the two are separate properties
        /// with their own literals.
        /// </summary>
        public static string ProceduresAddLayerNeedsSplit => CurrentLanguage == Language.Dutch ? @"Product heeft een interne lagenstructuur. Splits het eerst" : @"Product has internal layer structure. Split it first";
        public static string ProceduresAddLayerWindowDoor => CurrentLanguage == Language.Dutch ? @"Kan geen lagen toevoegen aan vensters of deuren" : @"Cannot add layers to windows or doors";
        public static string ProceduresAddLayerType => CurrentLanguage == Language.Dutch ? @"Kan geen lagen toevoegen aan dit type element" : @"Cannot add layers to this type of element";
        public static string ProceduresAddLayerDefineMaterialAndThickness => CurrentLanguage == Language.Dutch ? @"Definieer eerst een materiaal en een dikte" : @"Define a material and thickness first";

        public static string ProceduresAddLayer => CurrentLanguage == Language.Dutch ? @"Voeg laag toe" : @"Add Layer";

        // Connect layers
        public static string ProceduresConnectingLayers => CurrentLanguage == Language.Dutch ? @"Lagen worden verbonden…" : @"Connecting…";
        public static string ProceduresConnectLayers => CurrentLanguage == Language.Dutch ? @"Connecteer" : @"Connect";
        public static string ProceduresConnectedLayers => CurrentLanguage == Language.Dutch ? @"Geconnecteerd" : @"Connected";
        public static string ProceduresConnectTo => CurrentLanguage == Language.Dutch ? @"Connecteer met" : @"Connect To";
        public static string ProceduresConnectToExplanation => CurrentLanguage == Language.Dutch ? @"Connecteer met" : @"Connect the selected parts to a target. You can either connect all layers of an element at once or connect only individual layers. To select an individual material layer, hold down the Ctrl key and left-click the material layer.";
        /// <summary>
        /// Multi-connect and slab-connect progress texts end in the ellipsis character in both
        /// languages.
        /// </summary>
        public static string ProceduresMultiConnecting => CurrentLanguage == Language.Dutch ? @"Meervoudige verbinding…" : @"Multi connect…";
        public static string ProceduresMultiConnect => CurrentLanguage == Language.Dutch ? @"Meervoudige verbinding" : @"Multi Connect";
        public static string ProceduresConnectingSlab => CurrentLanguage == Language.Dutch ? @"Plaat laag wordt geconnecteerd…" : @"Connecting slab layer…";
        public static string ProceduresConnectSlab => CurrentLanguage == Language.Dutch ? @"Connecteer Plaatlaag" : @"Connect Slab";

        //Calculate quantity
        public static string ProceduresCalculatingQuantity => CurrentLanguage == Language.Dutch ? @"Hoeveelheid wordt berekend…" : @"Calculating Quantity…";
        /// <summary>
        /// Although it sits under the quantity heading, this progress text belongs with
        /// ProceduresStripToCore and ProceduresStripped for stripping to a layer.
        /// </summary>
        public static string ProceduresStrippingToCore => CurrentLanguage == Language.Dutch ? @"Reductie tot laag…" : @"Stripping…";
        public static string ProceduresStripToCore => CurrentLanguage == Language.Dutch ? @"Reduceer tot laag" : @"Strip to Layer";
        /// <summary>
        /// Fragments with no surrounding spaces. For example ProceduresStripped + " " + Layer gives
        /// "Stripped to layer" in English and "Gereduceerd tot laag" in Dutch.
        /// </summary>
        public static string ProceduresStripped => CurrentLanguage == Language.Dutch ? @"Gereduceerd tot" : @"Stripped to";
        public static string Layer => CurrentLanguage == Language.Dutch ? @"laag" : @"layer";
        public static string Added => CurrentLanguage == Language.Dutch ? @"Toegevoegd" : @"Added";
        public static string AddedProperty => CurrentLanguage == Language.Dutch ? @"Property toegevoegd" : @"Added property";
        /// <summary>
        /// Lowercase preposition with no spaces around it, like Of further down; the caller
        /// supplies the spacing when inserting it between names.
        /// </summary>
        public static string To => CurrentLanguage == Language.Dutch ? @"aan" : @"to";
        public static string Sliced => CurrentLanguage == Language.Dutch ? @"Gesneden" : @"Sliced";

        //Procedure info
        public static string ProceduresStripToCoreExplanation => CurrentLanguage == Language.Dutch ? @"Strip tot een enkele laag met specifiek materiaal" : @"Strip to a layer of a specific material. ";
        public static string ProceduresFlipLayersFilter => CurrentLanguage == Language.Dutch ? @"Kan lagen niet omdraaien van object met slechts 1 laag" : @"Can’t flip a single layered object.";
        public static string ProceduresStripToLayerSelectionFilter => CurrentLanguage == Language.Dutch ? @"Kan geen object strippen met slechts 1 materiaal" : @"Can’t strip a single layered object.";
        public static string ProceduresStripToCoreNoSharedSingleMaterial => CurrentLanguage == Language.Dutch ? @"Niet alle geselecteerde producten hebben een uniek onderdeel met het gekozen materiaal" : @"Not all selected products have a unique part with the chosen material";
        public static string ProceduresLayerSelectionFilterAll => CurrentLanguage == Language.Dutch ? @"Alle geselecteerde producten moeten muren, vloerplaten of daken zijn met meerdere lagen" : @"All selected products should be multi-layered walls, slabs or roofs";
        public static string ProceduresHelpToolTipNoHit => CurrentLanguage == Language.Dutch ? @"Geen object geregistreerd. Verplaats het object naar het midden van het scherm." : @"No hit registered. Move target to center of screen.";
        public static string ProceduresStripToCoreHelpToolTipSucceeded => CurrentLanguage == Language.Dutch ? @"Reductie tot laag is gelukt." : @"Stripping to layer succeeded.";
        /// <summary>
        /// Tooltip for procedures limited to one entity; ProceduresHelpToolTipMultipleModels below
        /// covers selections that span models.
        /// </summary>
        public static string ProceduresHelpToolTipSingleEntity => CurrentLanguage == Language.Dutch ? @"Werkt enkel maar op één entiteit." : @"Only works on a single entity.";
        public static string ProceduresConnectExplanation => CurrentLanguage == Language.Dutch ? @"Deze procedure laat je toe om materiallagen te verbinden. Je kan ofwel alle lagen van een element tegelijk verbinden of individuele materiallagen. Is geschikt voor zowel L- als T-verbindingen tussen muren en voor T verbindingen tussen muren en platen." : @"Connect material layers. You can either connect all layers of an element at once or connect only individual layers. To select an individual material layer, hold down the Ctrl key and left-click the material layer. Is suited for both L and T connections between walls and for T connections of walls to slabs. ";
        public static string ProceduresConnectFilter => CurrentLanguage == Language.Dutch ? @"Selecteer een muur, vloerplaat, dak of een onderdeel daarvan" : @"Select a wall, slab, roof or a part thereof";
        /// <summary>
        /// Shares its Dutch literal with SelectionTessellatedFilterExplanation, while the English
        /// texts differ.
        /// </summary>
        public static string ProceduresPushPullFilter => CurrentLanguage == Language.Dutch ? @"Getrianguleerde geometrie kan niet gewijzigd worden" : @"Can’t push/pull tessellated geometry";
        public static string ProceduresPushPullMoreThanOne => CurrentLanguage == Language.Dutch ? @"Het is niet mogelijk om meer dan één oppervlak te wijzigen" : @"It is not possible to push/pull more than one face";
        public static string ProceduresConnectFilterAll => CurrentLanguage == Language.Dutch ? @"Alle elementen moeten muren, vloerplaten, daken of onderdelen daarvan zijn" : @"All elements should be walls, slabs, roofs or parts thereof";
        /// <summary>
        /// Refusal for connecting products from different models; the general tooltip
        /// ProceduresHelpToolTipMultipleModels says the same for any procedure.
        /// </summary>
        public static string ProceduresConnectDifferentModels => CurrentLanguage == Language.Dutch ? @"Kan geen producten connecteren uit verschillende modellen" : @"Cannot connect products from different models";
        public static string ProceduresConnectToNoSide => CurrentLanguage == Language.Dutch ? @"Geen kant gekozen om te mee te connecteren" : @"No side specified to connect to";
        public static string ProceduresMultiConnectExplanation => CurrentLanguage == Language.Dutch ? @"Deze procedure laat je toe om tegelijk meerdere materiallagen van verschillende elementen te verbinden met een enkele materiaallaag van een ander element. Kan gebruikt worden om T-verbindingen te van muurlagen naar een plaat of naar een andere muur." : @"This procedure allows you to simultanuously connect multple material layers of several elements to a single material layer of yet another element. Can be used to T connect multiple walls to a slab or another wall.";
        public static string ProceduresConnectSlabExplanation => CurrentLanguage == Language.Dutch ? @"Deze procedure laat je toe om een enkele plaatachtige laag te connecteren met een set van muurachtige lagen. De connectie start van de locatie op de plaat waar je klikt." : @"This procedure allows you to connect a single slab-like layer to a collection of wall-like layers. The connection starts from the location on the slab you click on.";
        public static string ProceduresConnectingLayersHelpToolTipTwoLayers => CurrentLanguage == Language.Dutch ? @"Er moeten twee lagen geselecteerd worden." : @"There should be two selected layers.";
        /// <summary>
        /// The longer success sentence for exporting; the short form is
        /// ProceduresExportingSelectionelpToolTipSucceeded above.
        /// </summary>
        public static string ProceduresExportingSelectionHelpToolTipSucceeded => CurrentLanguage == Language.Dutch ? @"Export van de selectie is geslaagd." : @"Exporting selection succeeded.";
        public static string ProceduresHelpToolTipMultipleModels => CurrentLanguage == Language.Dutch ? @"Werkt niet voor selecties over meerdere modellen heen." : @"Does not work for selections across multiple models.";

        /// <summary>
        /// Undo and redo progress texts; the matching toolbar labels are ToolbarBtnUndo and
        /// ToolbarBtnRedo.
        /// </summary>
        public static string PerformUndo => CurrentLanguage == Language.Dutch ? @"Ongedaan aan het maken…" : @"Undoing…";
        public static string PerformRedo => CurrentLanguage == Language.Dutch ? @"Opnieuw aan het maken…" : @"Redoing…";

        //Classify
        public static string ProceduresAddingClassification => CurrentLanguage == Language.Dutch ? @"Classificatie wordt toegekend…" : @"Adding classification…";
        public static string ProceduresCodify => CurrentLanguage == Language.Dutch ? @"Codificeer" : @"Codify";
        public static string ProceduresAddClassificationCode => CurrentLanguage == Language.Dutch ? @"Classificeer" : @"Assign classification code";
        public static string ProceduresAddedClassificationCode => CurrentLanguage == Language.Dutch ? @"Classificatie toegekend" : @"Added classification code";
        public static string ProceduresReclassify => CurrentLanguage == Language.Dutch ? @"Herclassificeren" : @"Reclassify";
        public static string ProceduresAddClassificationHelpToolTipSucceeded => CurrentLanguage == Language.Dutch ? @"Toekennen van de classificatie is geslaagd" : @"Classification succeeded";
        public static string ProceduresReclassifyHelpToolTipSucceeded => CurrentLanguage == Language.Dutch ? @"Herclassificeren is geslaagd" : @"Reclassification succeeded";

        //Remove classification
        public static string ProceduresRemoveClassificationCode => CurrentLanguage == Language.Dutch ? @"Classificatie wordt verwijderd…" : @"Removing classification…";
        public static string ProceduresRemovedClassification => CurrentLanguage == Language.Dutch ? @"Classificatie is verwijderd" : @"Removed classification";

        //Copy
        public static string Of => CurrentLanguage == Language.Dutch ? @"van" : @"of";

        //Properties
        public static string ChangingProperty => CurrentLanguage == Language.Dutch ? @"Property wordt aangepast..." : @"Changing property...";
        public static string ChangeProperty => CurrentLanguage == Language.Dutch ? @"Property aanpassen" : @"Change property";
        public static string ChangePropertySucceeded => CurrentLanguage == Language.Dutch ? @"Property is aangepast" : @"Property has been changed";
        public static string ChangedPropertyOf => CurrentLanguage == Language.Dutch ? @"Property aangepast" : @"Changed property";


        //Copy
        public static string Copied => CurrentLanguage == Language.Dutch ? @"Gekopieerd" : @"Copied";

        //General attributes
        public static string ChangeGeneralAttribute => CurrentLanguage == Language.Dutch ? @"Attribute wordt aangepast..." : @"Changing attribute...";
        public static string ChangeGeneralAttributeSucceeded => CurrentLanguage == Language.Dutch ? @"Attribute is aangepast" : @"Attribute has been changed";
        public static string ChangedName => CurrentLanguage == Language.Dutch ? @"De naam veranderd" : @"Name Changed";
        public static string ChangedDescription => CurrentLanguage == Language.Dutch ? @"De omschrijving veranderd" : @"Changed the description";

        //Add property
        public static string AddProperty => CurrentLanguage == Language.Dutch ? @"Property toevoegen" : @"Add property";

        //Remove property
        public static string RemoveProperty => CurrentLanguage == Language.Dutch ? @"Property verwijderen" : @"Remove property";
        public static string RemovedProperty => CurrentLanguage == Language.Dutch ? @"Property verwijderd" : @"Removed property";

        //Remove faces
        public static string RemovedFaces => CurrentLanguage == Language.Dutch ? @"Vlakken verwijderd" : @"Removed faces";



        //Selection filter messages
        public static string NoPartsSelected => CurrentLanguage == Language.Dutch ? @"Geen onderdelen geselecteerd" : @"No parts selected";
        public static string NoModelSelected => CurrentLanguage == Language.Dutch ? @"Geen model geselecteerd" : @"No model selected";
        public static string SelectParts => CurrentLanguage == Language.Dutch ? @"Geen onderdelen geselecteerd" : @"Select parts";
        public static string NoSourcePartsSelected => CurrentLanguage == Language.Dutch ? @"Geen onderdelen om te connecteren geselecteerd" : @"No parts to connect selected";
        public static string NoTargetPartsSelected => CurrentLanguage == Language.Dutch ? @"Geen onderdelen om naar te connecteren geselecteerd" : @"No parts to connect to selected";
        public static string NoTransformationSpecified => CurrentLanguage == Language.Dutch ? @"Geen transformatie gespecifieerd" : @"No transformation specified";
        public static string NoAdjustEnvironmentSet => CurrentLanguage == Language.Dutch ? @"Niet gespecifieerd of omgeving moet aangepast worden" : @"Not specified whether to adjust environment";

        public static string ConnectionTarget => CurrentLanguage == Language.Dutch ? @"Connectie Bestemming" : @"Connect to";
        public static string ToFarSide => CurrentLanguage == Language.Dutch ? @"Tot de andere kant" : @"To Far Side";
        public static string ConnectToFarSide => CurrentLanguage == Language.Dutch ? @"Connecteer met de andere kant" : @"Connect to Far Side";
        public static string NoMaterialSet => CurrentLanguage == Language.Dutch ? @"Geen materiaal gegeven" : @"No material set";
        public static string NoProductSelected => CurrentLanguage == Language.Dutch ? @"Geen producten geselecteerd" : @"Select products";
        /// <summary>
        /// One-versus-many pair: format PartSelected with the count, for example 4 gives "4 parts
        /// selected", and use OnePartSelected for exactly one. ProductSelected and
        /// OneProductSelected follow the same split for products.
        /// </summary>
        public static string OnePartSelected => CurrentLanguage == Language.Dutch ? @"Eén onderdeel geselecteerd" : @"1 part selected";
        public static string OneProductSelected => CurrentLanguage == Language.Dutch ? @"Eén product geselecteerd" : @"1 product selected";
        public static string PartSelected => CurrentLanguage == Language.Dutch ? @"{0} onderdelen geselecteerd" : @"{0} parts selected";
        public static string ProductSelected => CurrentLanguage == Language.Dutch ? @"{0} producten geselecteerd" : @"{0} products selected";
        public static string ShowPreview => CurrentLanguage == Language.Dutch ? @"Toon preview" : @"Show preview";
        public static string ProductStates => CurrentLanguage == Language.Dutch ? @"Klik op previews om door opties te bladeren" : @"Click on previews to cycle through options";
        public static string HitWithPathAbsent => CurrentLanguage == Language.Dutch ? @"Klik om een punt op een product aan te duiden" : @"Click to indicate a point on a product";
        /// <summary>
        /// Both branches return the same English text, which includes a full stop.
        /// </summary>
        public static string HitWithPathPresent => CurrentLanguage == Language.Dutch ? @"1 part selected." : @"1 part selected.";
        public static string ClickToPlaceManipulator => CurrentLanguage == Language.Dutch ? @"Klik om de manipulator te plaatsen" : @"Click to place manipulator";
        public static string UseManipulator => CurrentLanguage == Language.Dutch ? @"Gebruik de manipulator" : @"Use manipulator";
        public static string DragArrow => CurrentLanguage == Language.Dutch ? @"Trek aan de pijl" : @"Drag arrow";
        public static string UseManipulatorOrAdjustSelection => CurrentLanguage == Language.Dutch ? @"Gebruik de manipulator of pas de selectie aan" : @"Use manipulator or adjust selection";
        public static string Select => CurrentLanguage == Language.Dutch ? @"Selecteer" : @"Select";
        public static string Material => CurrentLanguage == Language.Dutch ? @"Materiaal" : @"Material";
        public static string Thickness => CurrentLanguage == Language.Dutch ? @"Dikte" : @"Thickness";
        public static string Alignment => CurrentLanguage == Language.Dutch ? @"Uitlijning" : @"Alignment";
        /// <summary>
        /// A property named Type could not be declared in this class, because the class already
        /// contains the nested enum Type and C# does not allow two members with the same name.
        /// </summary>
        public static string TypeString => CurrentLanguage == Language.Dutch ? @"Type" : @"Connection type";
        public static string AlignmentByPreview => CurrentLanguage == Language.Dutch ? @"Klik op een preview om door de opties voor uitlijning te itereren" : @"Click the selected parts to cycle through the alignment options.";
        /// <summary>
        /// ReadOnlyModel concerns a single model, and ReadOnlySession the whole set of loaded
        /// models.
        /// </summary>
        public static string IncorrectProcedureInput => CurrentLanguage == Language.Dutch ? @"Foute input voor procedure" : @"Incorrect procedure input";
        public static string ReadOnlyModel => CurrentLanguage == Language.Dutch ? @"Model is niet editeerbaar" : @"Model is not editable";
        public static string ReadOnlySession => CurrentLanguage == Language.Dutch ? @"Geen editeerbare modellen geladen" : @"No editable models loaded";
        public static string NoModelMoveScoped => CurrentLanguage == Language.Dutch ? @"Kan het model niet verplaatsen, omdat een scope actief is" : @"Cannot move the model, because a scope is active";
        public static string NoCommonMaterials => CurrentLanguage == Language.Dutch ? @"Geen gemeenschappelijke materialen gevonden" : @"No common materials found.";
        public static string ChooseMaterial => CurrentLanguage == Language.Dutch ? @"Kies een materiaal" : @"Choose material";
        public static string Flip => CurrentLanguage == Language.Dutch ? @"Keer om" : @"Layer order";
        public static string Flipped => CurrentLanguage == Language.Dutch ? @"Lagen omgedraaid" : @"Flipped layer order";
        public static string AddLayerTarget => CurrentLanguage == Language.Dutch ? @"Doel" : @"Add to";
        public static string Flow => CurrentLanguage == Language.Dutch ? @"Lek" : @"Openings";
        public static string FlowThroughOpenings => CurrentLanguage == Language.Dutch ? @"Lek door openingen" : @"Flow material through openings";
        public static string NoPointOnProduct => CurrentLanguage == Language.Dutch ? @"Geen punt op een product gekozen" : @"No point on product specified";
        public static string NoProductFound => CurrentLanguage == Language.Dutch ? @"Geen product gevonden" : @"No product found";
        public static string KeepConnected => CurrentLanguage == Language.Dutch ? @"Hou geconnecteerd" : @"Keep connected";
        public static string Environment => CurrentLanguage == Language.Dutch ? @"Omgeving" : @"Attached parts";
        public static string Transformation => CurrentLanguage == Language.Dutch ? @"Transformatie" : @"Transform";
        public static string FaceDisplacement => CurrentLanguage == Language.Dutch ? @"Face verplaatsing" : @"Offset face";
        public static string SelectionTessellatedFilterExplanation => CurrentLanguage == Language.Dutch ? @"Getrianguleerde geometrie kan niet gewijzigd worden" : @"Can’t operate with tessellated geometry";
        /// <summary>
        /// Template filled with the accepted kinds of element; for example
        /// string.Format(SelectionIfcTypeFilterExplanationFmt, "walls, slabs") gives "Procedure
        /// accepts only: walls, slabs". Both branches carry the same English literal.
        /// </summary>
        public static string SelectionIfcTypeFilterExplanationFmt => CurrentLanguage == Language.Dutch ? @"Procedure accepts only: {0}" : @"Procedure accepts only: {0}";
        public static string SelectionPlanarFacesFilterExplanation => CurrentLanguage == Language.Dutch ? @"Only planar faces could be selected" : @"Only planar faces could be selected";

        public static string SummarizeChanges => CurrentLanguage == Language.Dutch ? @"Vat je aanpassingen samen <Verplicht>" : @"Summarize your changes <Required>";
        /// <summary>
        /// Texts for discarding changes: a confirmation question and the buttons to cancel or
        /// confirm. CancelChanges repeats the generic cancel literal.
        /// </summary>
        public static string NoChanges => CurrentLanguage == Language.Dutch ? @"Je hebt geen aanpassingen" : @"You don't have any changes";
        public static string SureToDiscardChanges => CurrentLanguage == Language.Dutch ? @"Ben je zeker dat je je aanpassingen wilt verwijderen en teruggaan naar de laatste publieke versie?" : @"Are you sure you want discard your changes and revert to the last public version?";
        public static string CancelChanges => CurrentLanguage == Language.Dutch ? @"Annuleer" : @"Cancel";
        public static string DiscardMyChanges => CurrentLanguage == Language.Dutch ? @"Verwijder mijn wijzigingen" : @"Discard my changes";
        public static string DiscardChanges => CurrentLanguage == Language.Dutch ? @"Verwijder" : @"Discard";
        public static string RevertingChanges => CurrentLanguage == Language.Dutch ? @"Terugdraaien" : @"Reverting";

        /// <summary>
        /// Conflict-resolution texts: KeepMine and KeepTheirs name which side's changes are kept,
        /// and KeepMineAndPublish and SyncAndPublish combine that choice with publishing.
        /// </summary>
        public static string ConflictingChanges => CurrentLanguage == Language.Dutch ? @"Je versie heeft conflicten met deze vorige wijzigigingen van andere contributors." : @"Your version conflicts with these previous changes made by other contributors.";
        public static string RecentChanges => CurrentLanguage == Language.Dutch ? @"In de tussentijd zijn de volgende wijzigigingen gemaakt door andere contributors." : @"Meanwhile, following changes were made by other contributors.";
        public static string Syncing => CurrentLanguage == Language.Dutch ? @"Aan het synchroniseren..." : @"Syncing...";
        public static string Publishing => CurrentLanguage == Language.Dutch ? @"Aan het publiceren..." : @"Publishing...";
        public static string ModelPublished => CurrentLanguage == Language.Dutch ? @"Model is gepubliceerd." : @"Model is published.";
        public static string AfterPublishing => CurrentLanguage == Language.Dutch ? @"Na het publiceren zullen je wijzigingen zichtbaar zijn voor alle projectleden." : @"After publishing, your changes will be visible to all project members.";
        public static string KeepMine => CurrentLanguage == Language.Dutch ? @"Behoud mijn wijzigingen" : @"Keep mine";
        public static string KeepMineAndPublish => CurrentLanguage == Language.Dutch ? @"Behoud mijn wijzigingen en publiceer" : @"Keep mine and publish";
        public static string Publish => CurrentLanguage == Language.Dutch ? @"Publiceer" : @"Publish";
        public static string SyncAndPublish => CurrentLanguage == Language.Dutch ? @"Synchroniseer en publiceer" : @"Sync and publish";
        public static string GetChanges => CurrentLanguage == Language.Dutch ? @"Krijg wijzigingen" : @"Get changes";
        public static string KeepTheirs => CurrentLanguage == Language.Dutch ? @"Houd hun wijzigingen" : @"Keep theirs";
        public static string LoadingKeepTheirs => CurrentLanguage == Language.Dutch ? @"Aan het laden" : @"Loading";
        public static string ShowLess => CurrentLanguage == Language.Dutch ? @"Toon minder..." : @"Show less...";
        public static string ShowAllMyChanges => CurrentLanguage == Language.Dutch ? @"Toon al mijn wijzigingen..." : @"Show all my changes...";

        /// <summary>
        /// Every property in this quantity block, down to QuantityForSomeEntities, returns the same
        /// English literal in both branches.
        /// </summary>
        public static string QuantityChooseCalculator => CurrentLanguage == Language.Dutch ? @"Choose calculator" : @"Choose calculator";
        public static string QuantitySelectParts => CurrentLanguage == Language.Dutch ? @"Select parts" : @"Select parts";
        public static string QuantityCalculate => CurrentLanguage == Language.Dutch ? @"Calculate" : @"Calculate";
        public static string QuantityCalculating => CurrentLanguage == Language.Dutch ? @"Calculating..." : @"Calculating...";
        public static string QuantityCopyValue => CurrentLanguage == Language.Dutch ? @"Copy value" : @"Copy value";
        public static string QuantityCopied => CurrentLanguage == Language.Dutch ? @"Copied!" : @"Copied!";
        public static string QuantityNetArea => CurrentLanguage == Language.Dutch ? @"Net Area" : @"Net Area";
        public static string QuantityGrossArea => CurrentLanguage == Language.Dutch ? @"Gross Area" : @"Gross Area";
        public static string QuantityNetVolume => CurrentLanguage == Language.Dutch ? @"Net Volume" : @"Net Volume";
        public static string QuantityGrossVolume => CurrentLanguage == Language.Dutch ? @"Gross Volume" : @"Gross Volume";
        public static string QuantityLength => CurrentLanguage == Language.Dutch ? @"Length" : @"Length";
        /// <summary>
        /// This text ends with a space and QuantityForSomeEntities starts with one. For example
        /// QuantityErrorInCalculation + "volume" + QuantityForSomeEntities gives "Failed to
        /// calculate volume for some entities" with no spacing added by the caller.
        /// </summary>
        public static string QuantityErrorInCalculation => CurrentLanguage == Language.Dutch ? @"Failed to calculate " : @"Failed to calculate ";
        public static string QuantityErrorDueToMemory => CurrentLanguage == Language.Dutch ? @"There is not enough memory available to calculate quantities." : @"There is not enough memory available to calculate quantities.";
        public static string QuantityForSomeEntities => CurrentLanguage == Language.Dutch ? @" for some entities" : @" for some entities";

        //Scope
        public static string ScopeSettingAsScope => CurrentLanguage == Language.Dutch ? @"Scope wordt ingesteld…" : @"Setting as Scope…";
        public static string ScopeResettingScope => CurrentLanguage == Language.Dutch ? @"Scope wordt uitgeschakeld…" : @"Resetting Scope…";
        public static string ScopeRemovingFromScope => CurrentLanguage == Language.Dutch ? @"Wordt verwijderd uit scope…" : @"Removing from Scope…";

        // Handle selection
        public static string SelectionSelecting => CurrentLanguage == Language.Dutch ? @"Aan het selecteren…" : @"Selecting…";
        public static string SelectionUnselecting => CurrentLanguage == Language.Dutch ? @"Selectie wordt ongedaan gemaakt…" : @"Deselecting…";

        // Toolbar
        public static string ToolbarBtnSettings => CurrentLanguage == Language.Dutch ? @"Instellingen" : @"Settings";
        public static string ToolbarBtnModels => CurrentLanguage == Language.Dutch ? @"Modellen" : @"Models";
        public static string ToolbarBtnVersions => CurrentLanguage == Language.Dutch ? @"Versies" : @"Versions";
        public static string ToolbarBtnBackToDashboard => CurrentLanguage == Language.Dutch ? @"Terug naar het dashboard" : @"Back to dashboard";
        public static string ToolbarBtnGoToDashboard => CurrentLanguage == Language.Dutch ? @"Naar het dashboard" : @"Go to dashboard";
        public static string ToolbarBtnBackToObteviaDashboard => CurrentLanguage == Language.Dutch ? @"Teruggaan naar het Obtevia dashboard?" : @"Go back to the Obtevia dashboard?";
        public static string ToolbarNoResults => CurrentLanguage == Language.Dutch ? @"Geen resultaten gevonden" : @"No results found.";
        public static string ToolbarBtnScrollWheelSlowdown => CurrentLanguage == Language.Dutch ? @"Ribben" : @"Slow down scroll wheel";
        public static string ToolbarBtnSnapping => CurrentLanguage == Language.Dutch ? @"Snapping" : @"Snapping";
        /// <summary>
        /// These three labels return the same English literal in both branches.
        /// </summary>
        public static string ToolbarBtnDimensions => CurrentLanguage == Language.Dutch ? @"Dimensions" : @"Dimensions";
        public static string ToolbarBtnNewGestures => CurrentLanguage == Language.Dutch ? @"New gestures" : @"New gestures";
        public static string ToolbarBtnSelectionPreview => CurrentLanguage == Language.Dutch ? @"Selection preview" : @"Selection preview";
        public static string ToolbarBtlAutoSave => CurrentLanguage == Language.Dutch ? @"Automatisch opslaan" : @"AutoSave";
        public static string ToolbarHelpToolTipSaved => CurrentLanguage == Language.Dutch ? @"Vandaag opgeslagen" : @"Saved today";
        public static string ToolbarBtnPublish => CurrentLanguage == Language.Dutch ? @"Opslaan" : @"Publish";
        public static string ToolbarBtnDelete => CurrentLanguage == Language.Dutch ? @"Verwijderen" : @"Delete";
        public static string ToolbarBtnMeasure => CurrentLanguage == Language.Dutch ? @"Measure" : @"Measure";
        public static string ToolbarBtnCalculateLength => CurrentLanguage == Language.Dutch ? @"Bereken lengte" : @"Calculate length";
        public static string ToolbarBtnCalculateArea => CurrentLanguage == Language.Dutch ? @"Bereken oppervlakte" : @"Calculate area";
        /// <summary>
        /// The decimal comma in the Dutch literal and the decimal point in the English one are
        /// fixed text; the 0.5 m2 figure is not formatted from a number, so it follows no culture
        /// setting and no value elsewhere.
        /// </summary>
        public static string ToolbarBtnCalculateOpeningAreaMinimal => CurrentLanguage == Language.Dutch ? @"Bereken oppervlakte (minimale opening 0,5 m2)" : @"Calculate area (minimal opening 0.5 m2)";
        public static string ToolbarBtnCalculateOpeningArea => CurrentLanguage == Language.Dutch ? @"Bereken openingsoppervlak" : @"Calculate opening area";
        public static string ToolbarBtnCalculateVolume => CurrentLanguage == Language.Dutch ? @"Bereken volume" : @"Calculate volume";
        public static string ToolbarBtnSplitIntoLayers => CurrentLanguage == Language.Dutch ? @"Splits in Lagen" : @"Split into Layers";
        public static string ToolbarBtnSplitIntoLayersWithChains => CurrentLanguage == Language.Dutch ? @"Splits in Lagen" : @"Split into Layers with chains";
        public static string ToolbarBtnConnectedMove => CurrentLanguage == Language.Dutch ? @"Verplaats met connecties" : @"Move Connected";
        public static string ToolbarBtnMove => CurrentLanguage == Language.Dutch ? @"Verplaats" : @"Move";
        public static string ToolbarBtnCopy => CurrentLanguage == Language.Dutch ? @"Kopieer" : @"Copy";
        public static string ToolbarBtnModelMove => CurrentLanguage == Language.Dutch ? @"Verplaats actief model" : @"Move active model";
        public static string ToolbarBtnPushPull => CurrentLanguage == Language.Dutch ? @"Push/Pull" : @"Push/Pull";
        /// <summary>
        /// Face and slice labels here return the same English literal in both branches.
        /// </summary>
        public static string ToolbarBtnAlignFaces => CurrentLanguage == Language.Dutch ? @"Align Faces" : @"Align Faces";
        public static string ToolbarBtnRemoveFaces => CurrentLanguage == Language.Dutch ? @"Remove Faces" : @"Remove Faces";
        public static string ToolbarBtnSubtract => CurrentLanguage == Language.Dutch ? @"Aftrekken" : @"Subtract";
        public static string ToolbarBtnSliceByFace => CurrentLanguage == Language.Dutch ? @"Slice by face" : @"Slice by face";
        public static string ToolbarBtnSlice => CurrentLanguage == Language.Dutch ? @"Slice" : @"Slice";
        public static string ToolbarBtnFlipLayers => CurrentLanguage == Language.Dutch ? @"Draai lagen om" : @"Flip Layers";
        public static string ToolbarBtnAssignCoreMaterial => CurrentLanguage == Language.Dutch ? @"Vervang door laag" : @"Replace with Layer";
        public static string ToolbarBtnStripToCore => CurrentLanguage == Language.Dutch ? @"Reduceer tot laag" : @"Strip to Layer";
        public static string ToolbarBtnAddLayers => CurrentLanguage == Language.Dutch ? @"Voeg laag toe" : @"Add Layer";
        public static string ToolbarBtnConnectLayers => CurrentLanguage == Language.Dutch ? @"Verbind" : @"Connect";
        public static string ToolbarBtnConnectTo => CurrentLanguage == Language.Dutch ? @"Verbind met" : @"Connect To";
        public static string ToolbarBtnMultiConnectLayers => CurrentLanguage == Language.Dutch ? @"Multi verbinding" : @"Multi Connect";
        public static string ToolbarBtnConnectSlab => CurrentLanguage == Language.Dutch ? @"Connecteer plaatlaag" : @"Connect Slab";
        public static string ToolbarBtnTConnectLayers => CurrentLanguage == Language.Dutch ? @"Verbind lagen in T-vorm" : @"T - connect layers";
        public static string ToolbarBtnExportSelection => CurrentLanguage == Language.Dutch ? @"Exporteer selectie" : @"Export Selection";
        public static string ToolbarBtnSelectSimilar => CurrentLanguage == Language.Dutch ? @"Selecteer soortgelijk" : @"Select Similar";
        public static string ToolbarBtnLayers => CurrentLanguage == Language.Dutch ? @"Materiaal en Lagen" : @"Material and Layers";
        public static string ToolbarBtnConnect => CurrentLanguage == Language.Dutch ? @"Connecteren" : @"Connect";
        public static string ToolbarBtnPublishMyChanges => CurrentLanguage == Language.Dutch ? @"Publiceer mijn wijzigingen" : @"Publish my changes";
        public static string ToolbarBtnSave => CurrentLanguage == Language.Dutch ? @"Sla mijn wijzigingen op" : @"Save my changes";
        public static string ToolbarBtnCodify => CurrentLanguage == Language.Dutch ? @"Codificeer" : @"Codify";
        public static string ToolbarBtnReclassify => CurrentLanguage == Language.Dutch ? @"Herclassificeren" : @"Reclassify";

        /// <summary>
        /// Returns the same pair as DiscardMyChanges; the two are independent.
        /// </summary>
        public static string ToolbarBtnDiscardMyChanges => CurrentLanguage == Language.Dutch ? @"Verwijder mijn wijzigingen" : @"Discard my changes";
        public static string ToolbarBtnMakeAvailableOffline => CurrentLanguage == Language.Dutch ? @"Maak offline beschikbaar" : @"Make available offline";
        public static string ToolbarBtnOfflineModels => CurrentLanguage == Language.Dutch ? @"Offline modellen" : @"Offline models";
        public static string ToolbarBtnClassification => CurrentLanguage == Language.Dutch ? @"Classificatie" : @"Classification";
        public static string ToolbarBtnCodification => CurrentLanguage == Language.Dutch ? @"Codificatie" : @"Codification";
        public static string ToolbarBtnHelp => CurrentLanguage == Language.Dutch ? @"Help" : @"Help";
        public static string ToolbarBtnShowTips => CurrentLanguage == Language.Dutch ? @"Toon tips" : @"Show tips";
        public static string ToolbarBtnCalculate => CurrentLanguage == Language.Dutch ? @"Bereken" : @"Calculate";
        public static string ToolbarBtnSelection => CurrentLanguage == Language.Dutch ? @"Selectie" : @"Select";
        public static string ToolbarBtnUndo => CurrentLanguage == Language.Dutch ? @"Ongedaan maken" : @"Undo";
        public static string ToolbarBtnRedo => CurrentLanguage == Language.Dutch ? @"Opnieuw maken" : @"Redo";

        public static string ToolbarBtnSetAsScope => CurrentLanguage == Language.Dutch ? @"Stel als Scope in" : @"Set as Scope";
        public static string ToolbarBtnResetScope => CurrentLanguage == Language.Dutch ? @"Schakel Scope uit" : @"Reset Scope";
        public static string ToolbarBtnRemoveFromScope => CurrentLanguage == Language.Dutch ? @"Verwijder uit Scope" : @"Remove from Scope";

        public static string ToolbarBtnProcedures => CurrentLanguage == Language.Dutch ? @"Procedures" : @"Procedures";
        public static string ToolbarBtnHome => CurrentLanguage == Language.Dutch ? @"Home" : @"Home";
        public static string ToolbarBtnTools => CurrentLanguage == Language.Dutch ? @"Gereedschap" : @"Tools";
        public static string ToolbarBtnModify => CurrentLanguage == Language.Dutch ? @"Aanpassen" : @"Modify";
        public static string ToolbarBtnAssign => CurrentLanguage == Language.Dutch ? @"Toekennen" : @"Assign";
        public static string ToolbarBtnDetail => CurrentLanguage == Language.Dutch ? @"Detail" : @"Detail";
        public static string ToolbarBtnInspect => CurrentLanguage == Language.Dutch ? @"Inspecteer" : @"Inspect";
        public static string ToolbarBtnExplore => CurrentLanguage == Language.Dutch ? @"Verken" : @"Explore";

        /// <summary>
        /// The English texts match OnePartSelected and PartSelected; in Dutch the count-one form
        /// begins with the digit 1 here and with the word Eén there.
        /// </summary>
        public static string ToolbarOnePartSelected => CurrentLanguage == Language.Dutch ? @"1 onderdeel geselecteerd" : @"1 part selected";
        public static string ToolbarPartsSelected => CurrentLanguage == Language.Dutch ? @"{0} onderdelen geselecteerd" : @"{0} parts selected";
        public static string ToolbarClearSelection => CurrentLanguage == Language.Dutch ? @"Wis selectie" : @"Clear selection";


        //UIUtils
        public static string UIUtilsCategory => CurrentLanguage == Language.Dutch ? @"Klasse" : @"Class";
        public static string UIUtilsType => CurrentLanguage == Language.Dutch ? @"Type" : @"Type";
        public static string UIUtilsMaterial => CurrentLanguage == Language.Dutch ? @"Materiaal" : @"Material";
        public static string UIUtilsLocation => CurrentLanguage == Language.Dutch ? @"Locatie" : @"Location";
        public static string UIUtilsBuilding => CurrentLanguage == Language.Dutch ? @"Gebouw" : @"Building";
        public static string UIUtilsFloor => CurrentLanguage == Language.Dutch ? @"Verdieping" : @"Floor";
        public static string UIUtilsOther => CurrentLanguage == Language.Dutch ? @"Eigenschap" : @"Property";
        public static string UIUtilsGuid => CurrentLanguage == Language.Dutch ? @"Guid" : @"Guid";
        public static string UIUtilsNameId => CurrentLanguage == Language.Dutch ? @"Naam" : @"Name";
        public static string UIUtilsDescription => CurrentLanguage == Language.Dutch ? @"Beschrijving" : @"Description";
        public static string UIUtilsClassificationCode => CurrentLanguage == Language.Dutch ? @"Code" : @"Code";
        public static string UIUtilsModel => CurrentLanguage == Language.Dutch ? @"Model" : @"Model";

        /// <summary>
        /// Inside this class, the simple name Type refers to this nested enum rather than
        /// System.Type, even with using System in effect, so code here that needs the reflection
        /// type must write System.Type. Outside, it is named Localization.Type.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Info is declared first, so a default-initialised Localization.Type is Info (0);
            /// InPanelInfo is 1 and Error is 2. Reordering the members changes these values and the
            /// default.
            /// </summary>
            Info,
            InPanelInfo,
            Error
        }
    }
}
