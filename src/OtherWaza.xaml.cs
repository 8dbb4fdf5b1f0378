/*
 * Defines three value records for card data. Waza carries a type code, power, base power and cost.
 * SettiElement carries endurance and CharaElement carries a cost. All three also have an id, a
 * display string, a separate sort string, an effect text and a list of Tag. They are structs
 * without an access modifier, so they are internal and are copied on assignment. Each copy still
 * shares the same List<Tag> object.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Raldelio
{
    /// <summary>
    /// Being a struct, default(Waza) has zero numbers and null strings and a null Tags, so code
    /// reading a default value must allow for nulls.
    /// </summary>
    struct Waza
    {
        private int id;
        private String display_str;
        private String sort_str;
        private int mtype;
        private int power;
        private int cost;
        private int base_power;
        private String effect;
        /// <summary>
        /// Only the list reference is copied with the struct, so adding a tag through one copy is
        /// seen through every copy.
        /// </summary>
        private List<Tag> tags;

        public int Id { readonly get { return this.id; } set { this.id = value; } }
        public String DisplayStr { readonly get { return this.display_str; } set { this.display_str = value; } }
        /// <summary>
        /// Kept apart from DisplayStr so that sorting can use a key other than the shown text.
        /// </summary>
        public String SortStr { readonly get { return this.sort_str; } set { this.sort_str = value; } }
        public int Mtype { readonly get { return this.mtype; } set { this.mtype = value; } }
        public int Power { readonly get { return this.power; } set { this.power = value; } }
        public int Cost { readonly get { return this.cost; } set { this.cost = value; } }
        /// <summary>
        /// Stored alongside Power, so the two can differ.
        /// </summary>
        public int BasePower { readonly get { return this.base_power; } set { this.base_power = value; } }
        public String Effect { readonly get { return this.effect; } set { this.effect = value; } }

        public List<Tag> Tags { readonly get { return this.tags; } set { this.tags = value; } }

    }

    /// <summary>
    /// Same id, text, effect and tags layout as Waza, with endurance in place of the power and cost
    /// fields.
    /// </summary>
    struct SettiElement
    {
        private int id;
        private int endurance;
        private String display_str;
        private String sort_str;
        private String effect;
        private List<Tag> tags;

        public int Id { readonly get { return this.id; } set { this.id = value; } }
        public int Endurance { readonly get { return this.endurance; } set { this.endurance = value; } }
        public String DisplayStr { readonly get { return this.display_str; } set { this.display_str = value; } }
        public String SortStr { readonly get { return this.sort_str; } set { this.sort_str = value; } }
        public String Effect { readonly get { return this.effect; } set { this.effect = value; } }
        public List<Tag> Tags { readonly get { return this.tags; } set { this.tags = value; } }
    }

    /// <summary>
    /// Same layout as SettiElement, with cost in place of endurance.
    /// </summary>
    struct CharaElement
    {
        private int id;
        private int cost;
        private String display_str;
        private String sort_str;
        private String effect;
        private List<Tag> tags;

        public int Id { readonly get { return this.id; } set { this.id = value; } }
        public int Cost { readonly get { return this.cost; } set { this.cost = value; } }
        public String DisplayStr { readonly get { return this.display_str; } set { this.display_str = value; } }
        public String SortStr { readonly get { return this.sort_str; } set { this.sort_str = value; } }
        public String Effect { readonly get { return this.effect; } set { this.effect = value; } }
        public List<Tag> Tags { readonly get { return this.tags; } set { this.tags = value; } }
    }
}
