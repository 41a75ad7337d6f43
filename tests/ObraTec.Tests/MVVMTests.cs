/*
 * Tests the MVVM helpers: MVVMRelayCommand with and without a parameter, its optional predicates
 * and its CanExecuteChanged event, PropertyChanged from MVVMViewModelBase, and the AddRange
 * extension on ObservableCollection. Each test builds its own objects, so they share no state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ObraTec.Extensions;
using ObraTec.MVVMPatterns;
using Xunit;

namespace ObraTec.Tests
{
    public class MVVMTests
    {
        /// <summary>
        /// Rename exposes the protected OnPropertyChanged, so the test can raise the event without
        /// a real property.
        /// </summary>
        private class Person : MVVMViewModelBase
        {
            public void Rename() { OnPropertyChanged("Name"); }
        }

        [Fact]
        public void RelayCommand_ExecutesWithAndWithoutArgument()
        {
            int calls = 0;
            object received = null;
            // The parameterless action ignores the "ignored" argument; the lambda with a parameter
            // receives "arg" as given.
            new MVVMRelayCommand(() => calls++).Execute("ignored");
            new MVVMRelayCommand(p => received = p).Execute("arg");
            Assert.Equal(1, calls);
            Assert.Equal("arg", received);
        }

        [Fact]
        public void RelayCommand_CanExecuteFollowsPredicate()
        {
            bool allowed = false;
            // With no predicate the command can always execute.
            Assert.True(new MVVMRelayCommand(() => { }).CanExecute(null));
            Assert.False(new MVVMRelayCommand(() => { }, () => allowed).CanExecute(null));
            // A parameterless predicate also works with an action that takes a parameter; here it
            // returns false.
            Assert.False(new MVVMRelayCommand(p => { }, () => allowed).CanExecute(null));
            // The predicate receives the CanExecute argument: "yes" passes and "no" fails.
            Assert.True(new MVVMRelayCommand(() => { }, p => "yes".Equals(p)).CanExecute("yes"));
            Assert.False(new MVVMRelayCommand(p => { }, p => "yes".Equals(p)).CanExecute("no"));
        }

        [Fact]
        public void RelayCommand_UpdateCanExecuteRaisesEvent_NullActionThrows()
        {
            var command = new MVVMRelayCommand(() => { }, () => true);
            int raised = 0;
            command.CanExecuteChanged += (s, e) => raised++;
            // One UpdateCanExecute call raises CanExecuteChanged once.
            command.UpdateCanExecute();
            Assert.Equal(1, raised);

            // The casts pick the Action overload and the Action<object> overload, so both
            // constructors are checked for rejecting a null action.
            Assert.Throws<ArgumentNullException>(() => new MVVMRelayCommand((Action)null, () => true));
            Assert.Throws<ArgumentNullException>(() => new MVVMRelayCommand((Action<object>)null, p => true));
        }

        [Fact]
        public void ViewModelBase_RaisesPropertyChanged()
        {
            var person = new Person();
            var names = new List<string>();
            person.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            // Two calls give two events, so the same name raised twice is not merged into one.
            person.Rename();
            person.Rename();
            Assert.Equal(new[] { "Name", "Name" }, names);
        }

        [Fact]
        public void AddRange_OneNotificationPerItem_AndFromItself()
        {
            var collection = new ObservableCollection<int> { 1, 2 };
            int changes = 0;
            collection.CollectionChanged += (s, e) => changes++;
            // Three items give three CollectionChanged events, one per item, not a single batch
            // event.
            collection.AddRange(new[] { 3, 4, 5 });
            Assert.Equal(3, changes);

            // The lazy Where query reads the collection being extended; the expected result shows
            // that only the original 1 and 2 are appended, once each.
            collection.AddRange(collection.Where(i => i < 3));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 1, 2 }, collection);
        }
    }
}
