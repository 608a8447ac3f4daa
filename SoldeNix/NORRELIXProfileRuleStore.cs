/*
 * Turns a BluRuleList reply into rows for a rule-selection grid. GridViewRules is one notifying
 * row. The store keeps all rows in one flat observable collection for the grid. It also keeps two
 * id maps, one for order rules and one for position rules, which point at the same row objects. As
 * a result, an id can appear once as an order rule and once as a position rule. CheckRules ticks
 * rows through the maps, and the grid shows the change because the rows are shared.
 */
using System;
using System.Collections.Generic;
using OmsProtos;
using System.Windows;
using System.Collections.ObjectModel;

namespace SoldeNix
{
    /// <summary>
    /// One grid row; each setter raises a change event named after its property, so the bound cell
    /// refreshes.
    /// </summary>
    public class GridViewRules : ObservableObject
    {
        /// <summary>
        /// Writing the public backing fields directly skips the change notification; only the
        /// properties update the grid.
        /// </summary>
        public bool _bcheck;
        public bool bCheck
        {
            get => _bcheck;
            set
            {
                _bcheck = value;
                RaisePropertyChangedEvent("bCheck");
            }
        }

        public uint _ruleid;
        public uint RuleId
        {
            get => _ruleid;
            set
            {
                _ruleid = value;
                RaisePropertyChangedEvent("RuleId");
            }
        }
        
        public string _rulename;
        public string RuleName
        {
            get => _rulename;
            set
            {
                _rulename = value;
                RaisePropertyChangedEvent("RuleName");
            }
        }


        public string _ruletype;
        public string RuleType
        {
            get => _ruletype; 
            set
            {
                _ruletype= value;
                RaisePropertyChangedEvent("RuleType");
            }
        }

        public string _rulesubtag;
        public string RuleSubTag
        {
            get => _rulesubtag; 

            set
            {
                _rulesubtag = value;
                RaisePropertyChangedEvent("RuleSubTag");
            }
        }

        public string _rulehint;
        public string RuleHint
        {
            get => _rulehint; 
            set
            {
                _rulehint = value;
                RaisePropertyChangedEvent("RuleHint");
            }
        }
    }

    public class NORRELIXProfileRuleStore
    {
        /// <summary>
        /// Maps a rule id to the same row object held in AllRedRules, so ticking a row here also
        /// ticks it in the grid.
        /// </summary>
        public Dictionary<uint, GridViewRules> OrderRuleMap;
        public Dictionary<uint, GridViewRules> PositionRuleMap;
        public ObservableCollection<GridViewRules> AllRedRules { get; set; }
        public NORRELIXProfileRuleStore() 
        {
            AllRedRules = new ObservableCollection<GridViewRules>();
            OrderRuleMap = new Dictionary<uint, GridViewRules>();
            PositionRuleMap = new Dictionary<uint, GridViewRules>();
        }
        /// <summary>
        /// Reads the reply's parallel lists by index. The Ids, SubTags and Helps lists must be at
        /// least as long as the Names list, or indexing throws part-way through. Rows already added
        /// stay in place. An id already in the map keeps its first row: the newly built row is
        /// dropped and the existing one is not updated. A repeated reply therefore adds only rules
        /// with new ids.
        /// </summary>
        public void AddRulesToRedRulesStore(BluRuleList bluRules)
        {
            if (bluRules == null)
                return;
            for(int i=0;i<bluRules.OrderRuleNames.Count;i++)
            {
                GridViewRules g = new GridViewRules();
                g.RuleId = bluRules.OrderRuleIds[i];
                g.RuleName = bluRules.OrderRuleNames[i];
                g.RuleType = "Order Rules";
                // For example, a sub-tag "X" becomes "X Rules", and a blank one is replaced below
                // by "Other Rules".
                g.RuleSubTag = bluRules.OrderRuleSubTags[i] + " Rules";
                // The hint starts as the rule name, and help text, if present, is added on a new
                // line: name "A" with help "B" gives "A\nHint: B".
                g.RuleHint = bluRules.OrderRuleNames[i];
                if (bluRules.OrderRuleHelps[i] != null && !String.IsNullOrEmpty(bluRules.OrderRuleHelps[i]) && !String.IsNullOrWhiteSpace(bluRules.OrderRuleHelps[i]))
                {
                    g.RuleHint += "\nHint: " + bluRules.OrderRuleHelps[i];
                }
                if (String.IsNullOrWhiteSpace(bluRules.OrderRuleSubTags[i]) || String.IsNullOrEmpty(bluRules.OrderRuleSubTags[i]))
                {
                    g.RuleSubTag = "Other Rules";
                }
                if (!OrderRuleMap.ContainsKey(bluRules.OrderRuleIds[i]))
                {
                    AllRedRules.Add(g);
                    OrderRuleMap.Add(bluRules.OrderRuleIds[i], g);

                }
                
            }
            // Same steps as the order loop, but rows go into PositionRuleMap and are typed
            // "Position Rules".
            for (int i = 0; i < bluRules.PositionRuleNames.Count; i++)
            {
                GridViewRules g = new GridViewRules();
                g.RuleId = bluRules.PositionRuleIds[i];
                g.RuleName = bluRules.PositionRuleNames[i];
                g.RuleType = "Position Rules";
                g.RuleSubTag = bluRules.PositionRuleSubTags[i] + " Rules";
                g.RuleHint = bluRules.PositionRuleNames[i];
                if (bluRules.PositionRuleHelps[i] != null && !String.IsNullOrEmpty(bluRules.PositionRuleHelps[i]) && !String.IsNullOrWhiteSpace(bluRules.PositionRuleHelps[i]))
                {
                    g.RuleHint += "\nHint: " + bluRules.PositionRuleHelps[i];
                }
                if (String.IsNullOrWhiteSpace(bluRules.PositionRuleSubTags[i]) || String.IsNullOrEmpty(bluRules.PositionRuleSubTags[i]))
                {
                    g.RuleSubTag = "Other Rules";
                }
                if (!PositionRuleMap.ContainsKey(bluRules.PositionRuleIds[i]))
                {
                    AllRedRules.Add(g);
                    PositionRuleMap.Add(bluRules.PositionRuleIds[i], g);
                }
            }

        }
        /// <summary>
        /// Only sets ticks and never clears them, so ticks from an earlier call stay on. Ids
        /// missing from the chosen map are ignored, and IsOrderRule picks which map is searched. A
        /// null RuleIds throws in the foreach.
        /// </summary>
        internal void CheckRules(uint[] RuleIds,bool IsOrderRule)
        {
            if (IsOrderRule)
            {
                foreach (uint id in RuleIds)
                {
                    if (OrderRuleMap.ContainsKey(id))
                    {
                        OrderRuleMap[id].bCheck = true;
                    }
                }
            }
            else
            {
                foreach (uint id in RuleIds)
                {
                    if (PositionRuleMap.ContainsKey(id))
                    {
                        PositionRuleMap[id].bCheck = true;
                    }
                }
            }
            
        }
    }
}
