/*
 * Turns a game "effect" record into editor field descriptors, display text and cross-reference
 * lookups. An effect holds an integer Type from 0 to 69 and four float parameters, Par1 to Par4.
 * The meaning of each parameter depends on Type, and sometimes on another parameter. GetFields
 * turns that meaning into labelled, bounded descriptors, oldToString renders it as one English
 * sentence, and WhatLinks reports which parameter points at a given weapon, weapon class or
 * creature. Small static lookup lists map enum-like parameter values to names; they are built
 * lazily and shared by every Effect.
 */
using System;
using System.Collections;
using System.IO;

namespace Notrium_Modder
{
    /// <summary>
    /// Stores its values through the inherited GetValue/SetValue store. Every property below reads
    /// from that store, so a value read before it is set depends on what the base class returns.
    /// </summary>
    public class Effect : VeryBaseObject
    {
        /// <summary>
        /// Creates an empty effect bound to a mod. Type and the parameters are not set here, so the
        /// typed getters must not be read until values have been assigned.
        /// </summary>
        public Effect(Mod mod) : base(mod) { }
        /// <summary>
        /// Reads an effect from an open reader, and all parsing is done by the base constructor.
        /// The reader must already be positioned at this record. Errors and Success come straight
        /// from the base, and EndSign is passed through as the marker that ends the record.
        /// </summary>
        public Effect(StreamReader file, Mod mod, string EndSign, string ErrorPath,
            out string[] Errors, out bool Success) :
            base(file, mod, EndSign, ErrorPath, out Errors, out Success) { }

        /// <summary>
        /// These lookup caches are static, so each is built at most once per process and then
        /// shared by all Effect instances. Each entry is a BaseObject built with the mod of
        /// whichever Effect first reads the property. A null field means "not built yet", which the
        /// getters test before filling it.
        /// </summary>
        protected static SortedList specTypes = null;
        protected static SortedList yesNo = null;
        protected static SortedList beam = null;
        protected static SortedList body = null;
        protected static SortedList cam = null;
        protected static SortedList control = null;
        protected static SortedList objTyp = null;
        protected static SortedList direction = null;

        /// <summary>
        /// Maps each effect type ID to its name and backs the Type field in GetFields. Each key is
        /// the boxed int ID, and each value is an ArrayList holding one BaseObject with ID and Name
        /// set, the same shape used by every lookup list in this class.
        /// </summary>
        public SortedList SpecTypes
        {
            get
            {
                // Builds the list only on the first read; later reads return the same cached
                // instance.
                if (specTypes == null)
                {
                    specTypes = new SortedList();
                    // The array size of 70 must equal the number of literals, or compilation
                    // fails. The numbers before "=" must stay unique, because a repeated key would
                    // make SortedList.Add throw. Repeated names such as types 19 and 68 are fine,
                    // since only the number is the key.
                    foreach (string Type in new string[70] {
                        "0=nothing",
                                "1=multiply creature speed",
                        "2=start alien attack",
                        "3=drop item",
                                "4=increase creature's bar",
                        "5=activate scanner",
                        "6=set targeting beam",
                                "7=set light to creature",
                                "8=set light level addition",
                        "9=select gun",
                        "10=drop creature",
                                "11=change bar maximum",
                        "12=change armor level",
                        "13=enable creature detector",
                                "14=play sound",
                        "15=change creature into creature",
                                "16=give item",
                                "17=set creature's bar",
                        "18=increase player's temperature",
                                "19=drop plot_object",
                        "20=enable large map",
                                "21=teleport to area",
                        "22=change side",
                        "23=continuously increase bar",
                                "24=fire weapon",
                        "25=show animation",
                        "26=fire particle",
                        "27=make light",
                        "28=bar1 increased by bar2 * x",
                        "29=run script",
                        "30=set creatures eat item amount",
                        "31=kill creature",
                        "32=change creature's anger level",
                        "33=stagger mouse",
                                "34=change player race",
                        "35=activate/disable script",
                        "36=shake screen",
                        "37=start rain",
                                "38=change game speed",
                        "39=show bar",
                                "40=destroy plot_objects",
                                "41=destroy items",
                                "42=increase maximum carry weight",
                                "43=return creature to prev pos",
                                "44=increase player's bar",
                           "45=prevent using weapon",
                        "46=change creature's AI tactic",
                                "47=start dialog",
                        "48=pick up nearest creature",
                        "49=attach camera",
                                "50=control nearest creature",
                        "51=be picked up",
                        "52=active inventory",
                        "53=continuously increase bar",
                    "54=make creature vanish",
                                "55=make mouse invisible/visible",
                                "56=override control type",
                        "57=skip to day of journal",
                                "58=disable/enable inventory",
                                "59=use player's item",
                                "60=player drop items",
                                "61=play song",
                                "62=close/open inventory",
                                "63=set/add random value to bar",
                        "64=hide/show radar",
                        "65=fire weapon at direction",
                                "66=fire weapon from location",
                        "67=push creature",
                        "68=drop plot_object",
                                "69=add player's bar to creature's bar"
                    })
                    {
                        // A new BaseObject is created for each entry, so every list entry is a
                        // separate object carrying the current Effect's mod.
                        BaseObject o = new BaseObject(mod);
                        // The ID is parsed from the text before the first "=". For "14=play
                        // sound", Substring(0, 2) gives "14", which becomes 14. An entry without
                        // "=" would make IndexOf return -1, and Substring would throw.
                        o.SetValue("ID", Convert.ToInt32(Type.Substring(0, Type.IndexOf("="))));
                        // The name keeps the full text, number included, so "14=play sound" is
                        // shown as is.
                        o.SetValue("Name", Type);
                        // The key is read back with GetValue rather than taken from the parsed
                        // int, so the key is whatever object the store returns for "ID".
                        specTypes.Add(o.GetValue("ID"), new ArrayList(new[] { o }));
                    }
                }
                // Returns the shared list. Callers that change it change it for every Effect.
                return specTypes;
            }
        }
        /// <summary>
        /// A two-entry flag list, used wherever a parameter is a boolean stored as a float.
        /// </summary>
        public SortedList YesNo
        {
            get
            {
                if (yesNo == null)
                {
                    yesNo = new SortedList();
                    foreach (string Type in new string[2] {
                        "no",
                        "yes"
                    })
                    {
                        BaseObject o = new BaseObject(mod);
                        // The ID is the count before insertion, so "no" gets 0 and "yes" gets 1.
                        // oldToString relies on this when it tests Par2 == 0, Par1 == 0 and
                        // similar for the "no" wording.
                        o.SetValue("ID", yesNo.Count);
                        o.SetValue("Name", Type);
                        yesNo.Add(o.GetValue("ID"), new ArrayList(new[] {o}));
                    }
                }
                return yesNo;
            }
        }

        /// <summary>
        /// Beam kinds for type 6. IDs run 0, 1, 2 for no, simple and clever beam, matching the 0 to
        /// 2 range set on Par1 in GetFields.
        /// </summary>
        public SortedList Beam
        {
            get
            {
                if (beam == null)
                {
                    beam = new SortedList();
                    foreach (string Type in new string[3] {
                        "no beam",
                        "simple beam",
                        "clever beam"
                    })
                    {
                        BaseObject o = new BaseObject(mod);
                        // The ID comes from the count, so reordering the literals renumbers the
                        // beams. oldToString checks for 0 and 2 directly.
                        o.SetValue("ID", beam.Count);
                        o.SetValue("Name", Type);
                        beam.Add(o.GetValue("ID"), new ArrayList(new[] { o }));
                    }
                }
                return beam;
            }
        }
        /// <summary>
        /// The body spot for type 7's Par3, with 0 = hands, 1 = legs and 2 = head.
        /// </summary>
        public SortedList Body
        {
            get
            {
                if (body == null)
                {
                    body = new SortedList();
                    foreach (string Type in new string[3] {
                        "hands",
                        "legs",
                        "head"
                    })
                    {
                        BaseObject o = new BaseObject(mod);
                        // These IDs must stay in step with the literal chain in oldToString case
                        // 7, which sends any value other than 0 or 1 to "head".
                        o.SetValue("ID", body.Count);
                        o.SetValue("Name", Type);
                        body.Add(o.GetValue("ID"), new ArrayList(new[] { o }));
                    }
                }
                return body;
            }
        }
        /// <summary>
        /// Camera targets for type 49. Unlike most lists, these IDs start at -1.
        /// </summary>
        public SortedList Cam
        {
            get
            {
                if (cam == null)
                {
                    cam = new SortedList();
                    foreach (string Type in new string[3] {
                        "player",
                        "this creature",
                        "this place"
                    })
                    {
                        BaseObject o = new BaseObject(mod);
                        // Count-1 gives "player" -1, "this creature" 0 and "this place" 1. That is
                        // why the Par1 bound for type 49 is -1, and why a distance is asked for
                        // only when Par1 is 0.
                        o.SetValue("ID", cam.Count-1);
                        o.SetValue("Name", Type);
                        cam.Add(o.GetValue("ID"), new ArrayList(new[] { o }));
                    }
                }
                return cam;
            }
        }
        /// <summary>
        /// Control modes for type 56, also numbered from -1.
        /// </summary>
        public SortedList Control
        {
            get
            {
                if (control == null)
                {
                    control = new SortedList();
                    foreach (string Type in new string[4] {
                        "default",
                        "absolute",
                        "relative",
                        "vehicle"
                    })
                    {
                        BaseObject o = new BaseObject(mod);
                        // Count-1 yields default -1, absolute 0, relative 1 and vehicle 2, the
                        // same values oldToString case 56 tests in that order.
                        o.SetValue("ID", control.Count-1);
                        o.SetValue("Name", Type);
                        control.Add(o.GetValue("ID"), new ArrayList(new[] { o }));
                    }
                }
                return control;
            }
        }
        /// <summary>
        /// The kind of object that type 8 recolours, chosen through Par1 of that type.
        /// </summary>
        public SortedList ObjTyp
        {
            get
            {
                if (objTyp == null)
                {
                    objTyp = new SortedList();
                    foreach (string Type in new string[4] {
                        "map tiles",
                        "creatures",
                        "props",
                        "items"
                    })
                    {
                        BaseObject o = new BaseObject(mod);
                        // IDs follow list order: 0 map tiles, 1 creatures, 2 props, 3 items, as
                        // in the type 8 summary.
                        o.SetValue("ID", objTyp.Count);
                        o.SetValue("Name", Type);
                        objTyp.Add(o.GetValue("ID"), new ArrayList(new[] { o }));
                    }
                }
                return objTyp;
            }
        }
        /// <summary>
        /// Firing or push direction for types 24, 65 and 67, read from Par3.
        /// </summary>
        public SortedList Direction
        {
            get
            {
                if (direction == null)
                {
                    direction = new SortedList();
                    foreach (string Type in new string[4] {
                        "normal",
                        "enemy",
                        "random",
                        "exact"
                    })
                    {
                        BaseObject o = new BaseObject(mod);
                        // This gives normal 0, enemy 1, random 2 and exact 3. GetFields asks for
                        // an angle in Par4 only when Par3 is 3, the "exact" entry.
                        o.SetValue("ID", direction.Count);
                        o.SetValue("Name", Type);
                        direction.Add(o.GetValue("ID"), new ArrayList(new[] { o }));
                    }
                }
                return direction;
            }
        }

        /// <summary>
        /// Builds the ordered list of field descriptors for this effect. The base fields come
        /// first, then Type, then Par1 to Par4 in that order. Outside loading, each parameter's
        /// bounds, lookup list and label are chosen from the current Type, and for some types from
        /// the current value of another parameter. The result therefore reflects the values at the
        /// moment of the call.
        /// </summary>
        public override ArrayList GetFields(bool Loading)
        {
            // Starts from the base class's descriptors and appends to them, so the base fields
            // always come before Type and the parameters.
            ArrayList fi = base.GetFields(Loading);
            // The bounds 0 and 69 cover exactly the 70 keys of SpecTypes.
            fi.Add(new FieldDescriptor("Type", FieldType.Int, 0, 69, SpecTypes));
            // While loading, the four parameters get bare float descriptors with no bounds, list
            // or label. This path never reads Type or Par1 to Par4, which may not hold values yet.
            if (Loading)
            {
                // Even on the loading path all four parameters are always present, so a record is
                // read with the same field count whatever its type.
                fi.Add(new FieldDescriptor("Par1",FieldType.Float));
                fi.Add(new FieldDescriptor("Par2",FieldType.Float));
                fi.Add(new FieldDescriptor("Par3",FieldType.Float));
                fi.Add(new FieldDescriptor("Par4",FieldType.Float));
            }
            else switch (Type)
            {
                    // These types take no parameters. All four get an empty label, unlike the
                    // default case, which passes null for types outside the known set.
                    case 0: // do nothing
                    case 2: // start alien attack
                    case 20: // enable largemap
                    case 31: // kill creature
                    case 43: // return creature to prev pos
                        // An empty label with no bounds marks a parameter the type ignores. The
                        // same pattern fills the unused slots in the cases below.
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Par1 is a duration with a lower bound of 0, and Par3 is the speed
                    // multiplier.
                    case 1: // multiply creature speed
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Duration"));
                        // The lower bound of -1 allows "no weapon effect". oldToString adds the
                        // weapon phrase only when Par2 is 0 or above.
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, -1f, null, mod.Weapons, "Weapon effect"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, "Multiplier"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // All four values are bounded below by 0. A Par4 of 0 means no cap in the
                    // text, since oldToString mentions a maximum only when Par4 is above 0.
                    case 3: // drop item
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Items, "Item"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, null, "Number"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, null, null, "Distance"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, 0f, null, null, "Max amount"));
                        break;

                    // Types 4 and 44 share a layout and differ only in whose bar they change. Par1
                    // is signed, and the bar index sits in Par3.
                    case 4: // change creature's bar
                    case 44: // change player's bar
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, "Value"));
                        // Par2 is a yes/no flag bounded 0 to 1. When it is 1, oldToString adds a
                        // clamp phrase whose direction follows the sign of Par1.
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, 1f, YesNo, "Respect limits"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, null, mod.Bars, "Bar"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Scanner and creature detector each take only a non-negative range in Par1.
                    case 5: // activate scanner
                    case 13: // enable creature detector
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Range"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Par1 selects the beam kind from Beam within 0 to 2. Par2 and Par3 feed the
                    // "Range + WpRange * Multiplier" text, with Par2 shown as an int.
                    case 6: // set targeting beam
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, 2f, Beam, "Beam type"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, "Range"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, "Multiplier"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Par1 picks a light and may be -1, which oldToString renders as removing the
                    // light. Par3 chooses the body spot from Body.
                    case 7: // set light to creature
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, -1f, null, mod.Lights, "Light"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, "Size"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, null, Body, "Where"));
                        fi.Add(new FieldDescriptor("Par4",FieldType.Float, null, null, null, ""));
                        break;

                    // Par1 chooses the object kind from ObjTyp. Par2 to Par4 are colour offsets,
                    // each held to the range -1 to 1.
                    case 8: // set light level addition
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, ObjTyp, "What"));
                        // Each channel is clamped on both ends, so, for example, 0.5 on R with -1
                        // on B passes, but 1.2 is out of range.
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, -1f, 1f, null, "R"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, -1f, 1f, null, "G"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, -1f, 1f, null, "B"));
                        break;

                    case 9: // select gun
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Weapons, "Weapon"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4",FieldType.Float, null, null, null, ""));
                        break;

                    // Spawns a creature. The side and both tactics accept -1, which oldToString
                    // shows as "same" side or "default" tactic.
                    case 10: // drop creature
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Creatures, "Creature"));
                        // Side -1 is outside mod.Sides and stands for "same side", so the lower
                        // bound has to be -1 rather than 0.
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, -1f, null, mod.Sides, "Side"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, -1f, null, mod.Tactics, "P tactic"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, -1f, null, mod.Tactics, "S tactic"));
                        break;

                    // Types 11 and 17 both take a bar in Par1 and an unbounded value in Par2. One
                    // changes the bar's maximum and the other sets the current value.
                    case 11: // change bar maximum
                    case 17: // set creature's bar
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Bars, "Bar"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, "Value"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Each listed type reads only a single unbounded number from Par1. Only the
                    // first is named here; the SpecTypes names give the rest, such as 18 for
                    // temperature and 38 for game speed.
                    case 12: // change armor level
                    case 18:
                    case 30:
                    case 32:
                    case 38:
                    case 42:
                    case 52:
                    case 54:
                    case 57:
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, "Value"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    case 14: // play sound
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Sounds, "Sound"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, "Volume"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Par1 is the target creature. Par2 is a duration in which -1 means forever,
                    // and Par3 is an optional weapon effect, with -1 meaning none.
                    case 15: // change creature into creature
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Creatures, "Creature"));
                        // Duration -1 is the "forever" value tested in oldToString. Other negative
                        // values pass the bound but print as a negative time.
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, -1f, null, null, "Duration"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, -1f, null, mod.Weapons, "Weapon effect"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Par2 has no bounds because its sign chooses between adding and taking away.
                    // Par3 is the inventory number.
                    case 16: // give item
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Items, "Item"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, "Number"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, "Inv No"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    case 19: // drop plot object
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.PlotObjects, "Plot object"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, null, "Size"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, null, null, "Distance"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, 0f, null, null, "Max amount"));
                        break;

                    // Par1 is an area or -1 for none; Par2 is a plot object; Par3 is a yes/no flag
                    // for bringing other creatures along.
                    case 21: // teleport to area
                        // With Par1 at -1, oldToString leaves out the "in [area]" phrase, so the
                        // player goes to the plot object without an area being named.
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, -1f, null, mod.Areas, "Area"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, mod.PlotObjects, "Plot object"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, null, YesNo, "Take other"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Par2 is a time in ms where -1 means forever. oldToString divides it by 1000
                    // to print seconds.
                    case 22: // change side
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Sides, "Side"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, -1f, null, null, "Time"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, -1f, null, mod.Weapons, "Weapon effect"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Types 23 and 53 share a layout: signed amount, optional weapon effect, bar
                    // and duration. Their summaries differ, and only 53 adds a "not beyond
                    // maximum" phrase.
                    case 23: // continuously increase bar
                    case 53:
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, "Value"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, -1f, null, mod.Weapons, "Weapon effect"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, null, mod.Bars, "Bar"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, 0f, null, null, "Duration"));
                        break;

                    // Types 24 and 65 share a layout. Shots is bounded below by 1, and Par3 picks
                    // a Direction entry.
                    case 24: // fire weapon
                    case 65:
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Weapons, "Weapon"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 1f, null, null, "Shots"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, null, Direction, "Direction"));
                        // The angle is asked for only when Par3 is 3, the "exact" entry of
                        // Direction. Otherwise Par4 is left unlabelled.
                        if (Par3 == 3) fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, "Angle"));
                        else fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    case 25: // show animation
                        // Par2 is a yes/no flag for whether showing the animation ends the game.
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Animations, "Animation"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, YesNo, "End game"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Par3 names a weapon whose settings the particles use. Unlike the
                    // weapon-effect fields elsewhere, its lower bound is 0, so there is no "none"
                    // value.
                    case 26: // fire particle
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Particles, "Particle"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 1f, null, null, "Number"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, null, mod.Weapons, "Weapon"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Par2 of -1 means no time limit. Par3 and Par4 are the minimum and maximum
                    // size.
                    case 27: // make light
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Lights, "Light"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, -1f, null, null, "Duration"));
                        // Each size bound uses the other's current value, so the minimum cannot
                        // exceed the maximum. With Par4 at 5, Par3 may range from 0 to 5.
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, Par4, null, "Min size"));
                        // The mirror rule: the maximum has the current minimum as its lower bound.
                        // If Par3 is 2, Par4 must be at least 2.
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, Par3, null, null, "Max size"));
                        break;

                    // Par1 is the bar that grows, Par2 the bar it is scaled from, and Par3 the
                    // factor, as in "Bar1 += Bar2 * x".
                    case 28: // bar1 increased by bar2 * x
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Bars, "Bar 1"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, mod.Bars, "Bar 2"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, "Multiplier"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    case 29: // run script
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Scripts, "Script"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, YesNo, "Check conditions"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Distance, speed and duration must each be zero or more.
                    case 33: // stagger mouse
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Distance"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, null, "Speed"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, null, null, "Duration"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    case 34: // change player race
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Races, "Race"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Par2 set to "yes" (1) disables the script, and "no" (0) activates it,
                    // matching case 35 in oldToString.
                    case 35: // activate/disable script
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Scripts, "Script"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, YesNo, "Disable"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    case 36: // shake screen
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Distance"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, null, "Duration"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    case 37: // start rain
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, null, "Duration"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Par2 is a hide flag, so 0 shows the bar and 1 hides it.
                    case 39: // show bar
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Bars, "Bar"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, YesNo, "Hide"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    case 40: // destroy plot_objects
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.PlotObjects, "Plot object"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, null, "Distance"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    case 41: // destroy items
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Items, "Item"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, null, "Distance"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, null, null, "Number"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    case 45: // prevent using weapon
                        // The list used for Par1 depends on Par4. When Par4 is 0, Par1 picks a
                        // weapon; any other value picks a weapon class. Both allow -1, meaning all
                        // weapons.
                        if (Par4 == 0) fi.Add(new FieldDescriptor("Par1", FieldType.Float, -1f, null, mod.Weapons, "Weapon"));
                        else fi.Add(new FieldDescriptor("Par1", FieldType.Float, -1f, null, mod.WeaponClasses, "Weapon class"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, null, "Duration"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, -1f, null, mod.Weapons, "Weapon effect"));
                        // When Par1 is -1 (all weapons), the class flag no longer matters, so Par4
                        // gets no label or bounds.
                        if (Par1 == -1) fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        else fi.Add(new FieldDescriptor("Par4", FieldType.Float, 0f, null, YesNo, "Class"));
                        break;

                    case 46: // change creature's AI tactic
                        // Par1 picks which tactic slot changes, 0 for primary and 1 for secondary.
                        // Par2 names the tactic.
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, YesNo, "Secondary"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, mod.Tactics, "Tactic"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    case 47: // start dialog
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Dialogs, "Dialog"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Types 48, 50 and 51 share one layout: a class flag, a creature or a class
                    // number, a search distance and a side filter.
                    case 48: // pick up nearest creature from
                    case 50: // control nearest creature from
                    case 51: // this creature picked up by nearest creature from
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, YesNo, "Class"));
                        // When Par1 is 0, Par2 is a creature ID from mod.Creatures. Otherwise Par2
                        // is a free class number, which oldToString prints without looking it up.
                        if (Par1 == 0) fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, mod.Creatures, "Creature"));
                        else fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, "Creature class"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, null, null, "Distance"));
                        // The side bound is -2 because two values sit below the list: -2 means any
                        // side and -1 the same side, as decoded in oldToString.
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, -2f, null, mod.Sides, "Side"));
                        break;

                    // Par1 picks a camera target from Cam, whose IDs start at -1. Par3 is the
                    // duration, with -1 meaning forever.
                    case 49: // attach camera
                        // The -1 bound admits "player", the first Cam entry.
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, -1f, null, Cam, "Where"));
                        // Only "this creature" (0) uses a distance. For the player (-1) or this
                        // place (1), Par2 is unlabelled.
                        if (Par1 == 0) fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, "Distance"));
                        else fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, -1f, null, null, "Duration"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Each of these toggles reads a single yes/no flag from Par1, where 0 turns
                    // the feature off or hides it and 1 turns it on or shows it.
                    case 55: // make mouse invisible/visible
                    case 58: // disable/enable inventory
                    case 60: // player drop items
                    case 64: // hide/show radar
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, YesNo, "Enable"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Par1 picks a control mode from Control. The bound -1 matches its first ID,
                    // "default".
                    case 56: // override control type
                        // A Par1 of -1 resets to the default mode, and 0 to 2 force absolute,
                        // relative or vehicle control.
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, -1f, null, Control, "Type"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    case 59: // use player's item
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Items, "Item"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    case 61: // play song
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Songs, "Song"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    case 62: // close/open inventory
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, YesNo, "Open"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Par1 and Par2 form a random range, each bounded by the other as in type 27.
                    // Par4 chooses between set (0) and add (1).
                    case 63: // set/add random value to bar
                        // Min uses Max as its upper bound and has no lower bound. With Par2 at 10,
                        // any Par1 up to 10 is allowed.
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, null, Par2, null, "Min"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, Par1, null, null, "Max"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, null, mod.Bars, "Bar"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, 0f, null, YesNo, "Add"));
                        break;

                    case 66: // fire weapon from location
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Weapons, "Weapon"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 1f, null, null, "Shots"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, "X offset"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, "Y offset"));
                        break;

                    // Par1 is the push force. Par3 and Par4 follow the same direction and angle
                    // rule as types 24 and 65.
                    case 67: // push creature
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, "Force"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, 0f, null, Direction, "Direction"));
                        if (Par3 == 3) fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, "Angle"));
                        else fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Places a plot object at the coordinates in Par2 and Par3, rotated by the
                    // angle in Par4. The summary text gives the angle in radians.
                    case 68: // drop plot_object
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.PlotObjects, "Plot object"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, "X"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, "Y"));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, "Angle"));
                        break;

                    // Both parameters are bar IDs: the player's bar that is read and the
                    // creature's bar that receives the value.
                    case 69: // add player's bar to creature's bar
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, 0f, null, mod.Bars, "Player's bar"));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, 0f, null, mod.Bars, "Creature's bar"));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, ""));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, ""));
                        break;

                    // Types without a case above, anything other than 0 to 69, get all four
                    // parameters with null labels, which sets them apart from the empty labels of
                    // known unused slots.
                    default:
                        fi.Add(new FieldDescriptor("Par1", FieldType.Float, null, null, null, null));
                        fi.Add(new FieldDescriptor("Par2", FieldType.Float, null, null, null, null));
                        fi.Add(new FieldDescriptor("Par3", FieldType.Float, null, null, null, null));
                        fi.Add(new FieldDescriptor("Par4", FieldType.Float, null, null, null, null));
                        break;
                }
            // Returns the same list the base produced, now extended. It always ends with Type
            // followed by Par1 to Par4.
            return fi;
        }

        /// <summary>
        /// Unboxes the stored Type, so the stored value must be a boxed int. A different boxed
        /// numeric type, or null, throws here.
        /// </summary>
        public int Type { get { return (int)GetValue("Type"); } }
		/// <summary>
		/// The parameter getters unbox a float in the same way. Every GetFields and oldToString
		/// branch that reads a parameter depends on the value being stored as a boxed float.
		/// </summary>
		public float Par1 { get { return (float)GetValue("Par1"); } }
		public float Par2 { get { return (float)GetValue("Par2"); } }
		public float Par3 { get { return (float)GetValue("Par3"); } }
		public float Par4 { get { return (float)GetValue("Par4"); } }

        /// <summary>
        /// Returns the one-line summary from oldToString as a single-element array.
        /// </summary>
        public override string[] Description
        {
            get
            {
                // A new array is built on each read, so changing it does not affect the effect.
                return new[] {oldToString()};
            }
        }

        /// <summary>
        /// Renders the effect as an English sentence. It switches on Type and decodes the
        /// parameters the same way GetFields labels them. Parameters that name objects are cast to
        /// int, which truncates toward zero (3.7 gives 3), and are then resolved with mod.Get to
        /// show their Signature. Numbers are formatted by string.Format, so decimals follow the
        /// current culture.
        /// </summary>
        public string oldToString()
        {
			// Each case returns directly, so no case falls through to the next.
			switch (Type)
			{
                    case 0: return "do nothing";
                    // Par1 is the duration and Par3 the multiplier. The weapon phrase is added
                    // only when Par2 is 0 or above, and Par4 equal to 1 adds "restore if hit".
                    case 1: return string.Format("multiply creature speed by {0} for {1}ms{2}{3}",
                        Par3,Par1,Par2 >= 0 ? ", use effect from weapon ["+mod.Get((int) Par2, mod.Weapons).Signature+"]" : "", Par4==1 ? ", restore if hit" : "");
                    case 2: return "enrage all aliens in area";
                    // The item count and area are cast to int for display. With Par2 3.0, Par1 5
                    // and Par3 40.0, the text is "drop 3 of [item 5] in 40px area".
                    case 3: return string.Format("drop {0} of [{1}] in {2}px area{3}",
                        (int)Par2,mod.Get((int)Par1,mod.Items).Signature,(int)Par3,Par4>0 ? string.Format(" but only up to {0}",Par4) : "");
                    // The clamp phrase depends on the sign of Par1. With Par1 -10 and Par2 1, it
                    // reads "by -10, but not beyond minimum".
                    case 4: return string.Format("modify creature's [{0}] bar by {1}{2}",
                        mod.Get((int) Par3, mod.Bars).Signature, Par1, Par2 == 1 ? ", but not beyond "+ (Par1 > 0 ? "maximum" : "minimum") : "");
                    case 5: return "Activate scanner with " + Par1 + " range";
                    // Par1 0 turns the beam off. Par1 2 adds "clever ", and any other non-zero
                    // value gives a plain beam, with Par2 cast to int for the range.
                    case 6: return Par1 == 0 ? "disable targeting beam" : string.Format("enable {0}targeting beam for {1}px+WpRange*{2}",
                        Par1 == 2 ? "clever " : "", (int) Par2, Par3);
                    // Par1 -1 means no light. Otherwise the body spot is chosen from Par3, and any
                    // value other than 0 or 1 prints "head".
                    case 7: return Par1 == -1 ? "remove light from creature" : string.Format("attach [{0}] with size {1} to creature's {2}",
						mod.Get((int)Par1,mod.Lights).Signature, Par2, Par3 == 0 ? "hands" : Par3 == 1 ? "legs" : "head");
                    // The chain mirrors ObjTyp. Any Par1 other than 0, 1 or 2 prints "items".
                    case 8: return string.Format("colorise {0} with RGB({1}; {2}; {3})", Par1 == 0 ? "map tiles" : Par1 == 1 ? "creatures" : Par1==2 ? "props" : "items",
                        Par2, Par3, Par4);
                    case 9: return string.Format("select [{0}] weapon", mod.Get((int) Par1, mod.Weapons).Signature);
                    // For side and both tactics, -1 prints "same" or "default" and skips the
                    // lookup. Any other value is looked up by truncated ID.
                    case 10: return string.Format("drop [{0}] creature with {1} side, {2} and {3} tactics",
                        mod.Get((int) Par1, mod.Creatures).Signature, Par2 == -1 ? "same" : string.Format("[{0}]", mod.Get((int) Par2, mod.Sides).Signature),
                        Par3 == -1 ? "default" : string.Format("[{0}]", mod.Get((int) Par3, mod.Tactics).Signature), Par4 == -1 ? "default" : string.Format("[{0}]", mod.Get((int) Par4, mod.Tactics).Signature));
                    case 11: return string.Format("change maximum of [{0}] bar by {1}", mod.Get((int)Par1,mod.Bars).Signature, Par2);
                    case 12: return "change armor to " + Par1;
                    case 13: return "Activate creature detector with " + Par1 + " range";
                    case 14: return string.Format("play [{0}] sound with {1} volume", mod.Get((int) Par1, mod.Sounds).Signature, Par2);
                    // Par2 -1 prints "forever", and Par3 -1 leaves out the weapon phrase.
                    case 15: return string.Format("change creature into [{0}] {1}{2}", mod.Get((int) Par1, mod.Creatures).Signature,
						Par2 == -1 ? "forever" : string.Format("for {0}ms", Par2), Par3 == -1 ? "" : string.Format(" with an effect from [{0}] weapon", mod.Get((int) Par3, mod.Weapons).Signature));
                    // The sign of Par2 chooses the verb, preposition and magnitude. With Par2 -3
                    // and Par3 1, the text reads "take 3 of [item] from inventory №1".
                    case 16: return string.Format("{0} {1} of [{2}] {3} inventory №{4}", Par2 >= 0 ? "add" : "take", Par2 >= 0 ? Par2 : -Par2,
						mod.Get((int)Par1,mod.Items).Signature, Par2 >= 0 ? "to" : "from", Par3);
                    case 17: return string.Format("set creature's [{0}] bar to {1}", mod.Get((int)Par1,mod.Bars).Signature, Par2);
                    case 18: return string.Format("{0} player's temperature by {1}", Par1 >= 0 ? "increase" : "decrease", Par1 >= 0 ? Par1 : -Par1);
                    case 19: return string.Format("drop [{0}] plot object of size {1} within {2}px{3}",
                        mod.Get((int) Par1, mod.PlotObjects).Signature, Par2,Par3, Par4 > 0 ? string.Format(", but no more than {0} in area",Par4) : "");
                    case 20: return "enable large map";
                    case 21: return string.Format("teleport player to [{0}] plot object{1}, {2} taking other creatures",
                        mod.Get((int) Par2, mod.PlotObjects).Signature, Par1 >= 0 ? string.Format(" in [{0}] area", mod.Get((int) Par1, mod.Areas).Signature) : "",
                        Par3 == 0 ? "not" : "");
                    // The time is stored in ms and shown in seconds. Par2 2500 gives "for 2.5
                    // seconds", and any negative Par2 gives "forever".
                    case 22: return string.Format("change creature's side to [{0}] {1}{2}", mod.Get((int) Par1, mod.Sides).Signature,
						Par2 >= 0 ? string.Format("for {0} seconds",Par2/1000d) : "forever", Par3 >= 0 ? string.Format(", using effect from [{0}] weapon",
						mod.Get((int) Par3, mod.Weapons).Signature) : "");
                    // The sign of Par1 chooses "increase" or "decrease", and its absolute value is
                    // printed. The bar comes from Par3 and the duration from Par4.
                    case 23: return string.Format("continuously {0} [{1}] bar for {2}ms by {3}{4}", Par1 >= 0 ? "increase" : "decrease",
                        mod.Get((int)Par3,mod.Bars).Signature, Par4, Par1 >=0 ? Par1 : -Par1, Par2 >= 0 ? string.Format(", using effect from [{0}] weapon",
						mod.Get((int)Par2,mod.Weapons).Signature) : "");
					// Direction 3 prints the angle from Par4, as does any other value outside 0 to
					// 2.
					case 24: return string.Format("fire [{0}] weapon {1} times {2}", mod.Get((int)Par1,mod.Weapons).Signature, Par2,
						Par3 == 0 ? "in normal direction" : Par3 == 1 ? "at nearest enemy" : Par3 == 2 ? "in random direction" : string.Format("at {0} rads",Par4));
                    case 25: return string.Format("show [{0}] animation, {1} game", mod.Get((int)Par1,mod.Animations).Signature,
						Par2 == 0 ? "continue" : "end");
                    case 26: return string.Format("fire [{0}] particle {1} times with params from [{2}] weapon",
                        mod.Get((int) Par1, mod.Particles).Signature, Par2, mod.Get((int) Par3, mod.Weapons).Signature);
                    case 27: return string.Format("make [{0}] light{1} with size from {2} to {3}", mod.Get((int)Par1,mod.Lights).Signature,
						Par2 >= 0 ? string.Format(" for {0}ms",Par2) : "", Par3, Par4);
                    case 28: return string.Format("increase [{0}] bar by {1}*[{2}] bar", mod.Get((int) Par1, mod.Bars).Signature, Par3, mod.Get((int) Par2, mod.Bars).Signature);
                    case 29: return string.Format("run [{0}] script with{1} conditions", mod.Get((int)Par1,mod.Scripts).Signature,
						Par2 == 0 ? "out" : "");
                    case 30: return "set eat item amount to " + Par1;
                    case 31: return "kill creature";
                    case 32: return "set creature's anger level to " + Par1;
                    case 33: return string.Format("stagger mouse by {0}px with speed {1} by {2}ms",
                        Par1,Par2,Par3);
                    // Looks up the race by the truncated Par1 in mod.Races.
                    case 34: return string.Format("change player into [{0}] race", mod.Get((int) Par1, mod.Races).Signature);
                    case 35: return string.Format("{0} [{1}] script", Par2 == 0 ? "activate" : "disable", mod.Get((int) Par1, mod.Scripts).Signature);
                    case 36: return string.Format("shake screen by {0}px for {1}ms", Par1, Par2);
                    // Only a positive Par1 starts rain; zero or a negative value prints "stop
                    // rain".
                    case 37: return Par1 > 0 ? "start rain for " + Par1 + "ms" : "stop rain";
                    case 38: return "change game speed to " + Par1;
                    case 39: return string.Format("{0} [{1}] bar", Par2 == 0 ? "show" : "hide", mod.Get((int) Par1, mod.Bars).Signature);
                    case 40: return string.Format("destroy [{0}] plot object from area of {1}px", mod.Get((int) Par1, mod.PlotObjects).Signature, Par2);
                    // Par3 0 means "all". Any other count is printed with float formatting.
                    case 41: return string.Format("destroy {0} of [{1}] item in {2}px area",
                        Par3 != 0 ? Par3.ToString() : "all", mod.Get((int)Par1,mod.Items).Signature,Par2);
                    case 42: return string.Format("{0} maximum carry weight by {1}", Par1 >= 0 ? "increase" : "decrease", Par1 >= 0 ? Par1 : -Par1);
                    case 43: return "return creature to previous frame position";
                    case 44: return string.Format("modify player's [{0}] bar by {1}{2}", mod.Get((int)Par3,mod.Bars).Signature, Par1, Par2 == 1 ? ", but not beyond " + (Par1 > 0 ? "maximum" : "minimum") : "");
                    // Par1 -1 means all weapons. Otherwise Par4 chooses the lookup: 0 uses
                    // mod.Weapons and anything else uses mod.WeaponClasses, as in GetFields.
                    case 45: return string.Format("prevent creature from using {0} for {1}ms{2}",
						Par1 == -1 ? "all weapons" : Par4 == 0 ? string.Format("[{0}] weapon", mod.Get((int)Par1,mod.Weapons).Signature) : "weapons of [" + mod.Get((int)Par1,mod.WeaponClasses).Signature + "] class",
						Par2, Par3 >= 0 ? string.Format(", using effect from [{0}] weapon", mod.Get((int)Par3,mod.Weapons).Signature) : "");
                    case 46: return string.Format("change creature's {0} tactic to [{1}]", Par1 == 0 ? "primary" : "secondary",
                        mod.Get((int) Par2, mod.Tactics).Signature);
                    case 47: return "start dialog [" + mod.Get((int) Par1, mod.Dialogs).Signature + "]";
                    // Par1 0 names a specific creature, and Par1 1 prints the raw class number.
                    // Par4 -2 and -1 print "any" and "same" without a lookup. The same decoding is
                    // repeated for types 50 and 51.
                    case 48: return string.Format("pick up nearest{0} creature{1} from {2}px area with {3} side", Par1 == 0 ? string.Format(" [{0}]", mod.Get((int)Par2,mod.Creatures).Signature) : "",
						Par1 == 1 ? " of class " + Par2 : "", Par3, Par4 == -2 ? "any" : Par4 == -1 ? "same" : string.Format("[{0}]", mod.Get((int) Par4, mod.Sides).Signature));
                    // Decodes Cam IDs: -1 player, 0 this creature with a distance, and anything
                    // else "this place". Par3 -1 prints "forever".
                    case 49: return string.Format("attach camera to {0} {1}", Par1 == -1 ? "player" : Par1 == 0 ? string.Format("this creature at {0}px distance", Par2) : "this place",
						Par3 == -1 ? "forever" : string.Format("for {0}ms", Par3));
                    case 50: return string.Format("control nearest{0} creature{1} from {2}px area with {3} side", Par1 == 0 ? string.Format(" [{0}]", mod.Get((int)Par2,mod.Creatures).Signature) : "",
						Par1 == 1 ? " of class " + Par2 : "", Par3, Par4 == -2 ? "any" : Par4 == -1 ? "same" : string.Format("[{0}]", mod.Get((int) Par4, mod.Sides).Signature));
                    case 51: return string.Format("nearest{0} creature{1} from {2}px area with {3} side picks up this creature", Par1 == 0 ? string.Format(" [{0}]", mod.Get((int)Par2,mod.Creatures).Signature) : "",
						Par1 == 1 ? " of class " + Par2 : "", Par3, Par4 == -2 ? "any" : Par4 == -1 ? "same" : string.Format("[{0}]", mod.Get((int) Par4, mod.Sides).Signature));
                    case 52: return "switch to inventory №" + Par1;
                    case 53: return string.Format("continuously increase [{0}] bar for {1}ms by {2}{3}, but not beyond maximum",
                        mod.Get((int)Par3,mod.Bars).Signature, Par4, Par1, Par2 >= 0 ? string.Format(", using effect from [{0}] weapon", mod.Get((int)Par2,mod.Weapons).Signature) : "");
                    case 54: return "make creature vanish for " + Par1 + "ms";
                    case 55: return (Par1 == 0 ? "hide" : "show") + " mouse";
                    // Decodes Control IDs from -1 upward. Any value not matched earlier prints
                    // "vehicle".
                    case 56: return "set control type to " + (Par1 == -1 ? "default" : Par1 == 0 ? "absolute" : Par1 == 1 ? "relative" : "vehicle");
                    // Par1 0 means the next journal day; any other value is printed as the day
                    // number.
                    case 57: return "skip to " + (Par1 == 0 ? "next" : Par1.ToString()) + " day of journal";
                    case 58: return (Par1 == 0 ? "disable" : "enable") + " inventory";
                    case 59: return string.Format("use player's [{0}] item if there is one", mod.Get((int)Par1,mod.Items).Signature);
                    case 60: return (Par1 == 0 ? "disable" : "enable") + " dropping items";
                    case 61: return "play [" + mod.Get((int) Par1, mod.Songs).Signature + "] song";
                    case 62: return (Par1 == 0 ? "close" : "open") + " inventory";
                    // The format arguments are reordered: {0} is the bar and {1}, {2} the range.
                    // This lets both wordings share one argument list.
                    case 63: return Par4 == 0 ? string.Format("set [{0}] bar to random ({1} - {2}), respect limits", mod.Get((int)Par3,mod.Bars).Signature,Par1,Par2) :
                        string.Format("add random ({1} - {2}) to [{0}] bar, respect limits", mod.Get((int)Par3,mod.Bars).Signature,Par1,Par2);
                    case 64: return (Par1 == 0 ? "hide" : "show")+" radar";
                    case 65: return string.Format("fire [{0}] weapon {1} times {2}, creature affected by knockback", mod.Get((int)Par1,mod.Weapons).Signature, Par2,
						Par3 == 0 ? "in normal direction" : Par3 == 1 ? "at nearest enemy" : Par3 == 2 ? "in random direction" : string.Format("at {0} rads",Par4));
                    case 66: return string.Format("fire [{0}] weapon {1} times with offset ({2}; {3}), creature affected by knockback", mod.Get((int)Par1,mod.Weapons).Signature, Par2, Par3, Par4);
                    case 67: return string.Format("push creature with {0} force {1}", Par1,
						Par3 == 0 ? "in normal direction" : Par3 == 1 ? "at nearest enemy" : Par3 == 2 ? "in random direction" : string.Format("at {0} rads",Par4));
                    case 68: return string.Format("drop [{0}] plot object at ({1}; {2}), rotated by {3} rads", mod.Get((int) Par1, mod.PlotObjects).Signature, Par2, Par3, Par4);
                    case 69: return string.Format("add player's [{0}] bar to creature's [{1}] bar", mod.Get((int)Par1,mod.Bars).Signature, mod.Get((int)Par2,mod.Bars).Signature);

                    // Types outside 0 to 69 print the raw type and all four parameters, so an
                    // unknown record still shows its contents.
                    default: return string.Format("[unknown effect {0} {1} {2} {3} {4}]", Type, Par1, Par2, Par3, Par4);
			}
        }

        /// <summary>
        /// Lists how this effect refers to Obj, as strings starting with Prefix. Three branches
        /// cover parameters whose target list depends on another parameter. When one of them
        /// matches, base.WhatLinks is not called for that object, so only that parameter is
        /// checked.
        /// </summary>
        public override string[] WhatLinks(VeryBaseObject Obj, string Prefix)
        {
            // Collects the matches; an empty result means no reference was found.
            ArrayList fl = new ArrayList();
            // For type 45 with Par4 non-zero, Par1 is a weapon-class ID. Obj's runtime class name
            // is compared as a string, so a renamed or derived class would not match.
            if (Type == 45 && Par4 != 0 && ((Obj.GetType()).Name == "WeaponClass"))
            {
                // Convert.ToInt32 rounds to the nearest integer, ties to even, so 3.6 matches ID
                // 4, while the (int) casts in oldToString turn it into 3.
                if (Convert.ToInt32(Par1) == (int)Obj.GetValue("ID")) fl.Add(Prefix + "WeaponClass");
            }
            else if (Type == 45 && Par4 == 0 && ((Obj.GetType()).Name == "Weapon"))
            {
                // For type 45 with Par4 0, Par1 is compared as a weapon ID. A type 45 effect
                // checked against a Weapon while Par4 is non-zero skips this branch and goes to
                // the base call.
                if (Convert.ToInt32(Par1) == (int)Obj.GetValue("ID")) fl.Add(Prefix + "Weapon");
            }
            else if ((Type == 48 || Type == 50 || Type == 51)
                && Par1 == 0 && ((Obj.GetType()).Name == "Creature"))
            {
                // For types 48, 50 and 51 with the class flag at 0, Par2 holds a creature ID. With
                // the flag at 1, Par2 is a class number and goes to the base instead.
                if (Convert.ToInt32(Par2) == (int)Obj.GetValue("ID")) fl.Add(Prefix + "Creature");
            }
            else fl.AddRange(base.WhatLinks(Obj, Prefix));
            // Copies the matches into a string array. The cast works because only strings are
            // added.
            return (string[])fl.ToArray(typeof(string));
        }
    }
}
