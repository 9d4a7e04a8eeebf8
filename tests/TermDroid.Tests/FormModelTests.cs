/*
 * Tests the transport XML model. Form.buildPart reads one form element from an XmlReader: its
 * label, tag attributes, exception handlers, the controls declared under metadata with their
 * values from data, and its actions. Each test first moves the reader onto the part's own start
 * element. The second test checks where the reader stops and that self-closing elements do not
 * swallow their siblings. RoundTrip writes a Part with writePart and reads the text back into a
 * fresh Part with buildPart, which the last test uses for MethodPart, SessionPart and
 * ResponsePart.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ru.az.Terminal.Transport;
using transport;
using Xunit;

namespace TermDroid.Tests
{
    public class FormModelTests
    {
        /// <summary>
        /// Metadata declares one control of each type, in the order later asserted. Data fills only
        /// some of them: it includes NOSUCH, which has no metadata, and gives CELL no value.
        /// </summary>
        const string FullForm = @"<form label='Приёмка'>
  <tag>
    <attr name='class' value='MenuForm'/><attr name='sound' value='beep'/>
    <attr name='timer' value='3000'/><attr name='onTimer' value='REFRESH'/>
    <attr name='exceptionhandler' code='EMPTY' actioncode='CLEAR' showmessage='1'/>
  </tag>
  <parameters>
    <metadata><PARAMS>
      <CELL type='string' label='Ячейка' readonly='1' exceptbarcode='1' rows='x' fontsize='14' fontstyle='1' fontcolor='#FF0000'
        backgroundcolor='#FFFFFF' labelfontsize='12' labelfontstyle='2' labelfontcolor='#0000FF' labelbackgroundcolor='#EEEEEE'>
        <bartype value='CODE128'/><barprefix value='L'/></CELL>
      <QTY type='number' precision='2' maxscale='10'/>
      <OK type='checkbox'/><DT type='date'/><INFO type='label' rows='3' horizontallyscrolling='1'/>
      <GO type='button' action='NEXT'/><STORE type='struct'/><LOG type='listbox'/><CHART type='graphic'/>
      <CELLS type='container' maxcontainers='6' columns='3'/><ROWS type='containerlist'/><PHOTO type='image'/>
    </PARAMS></metadata>
    <data><PARAMS>
      <QTY value='5'/><OK value='1'/><GO value='Дальше'/><NOSUCH value='9'/><PHOTO value='AAAA'/>
      <STORE value='2'><item code='1' value='Склад 1'/><item code='2' value='Склад 2'/></STORE>
      <LOG><item code='a' value='line'/></LOG><CHART><item code='x' value='red'/></CHART>
      <CELLS value='A2'><item code='A1' id='17' label='A1' place='1-1' plancount='3' fixedcount='1' color='#00FF00' status='CONTAINER'/></CELLS>
      <ROWS><item code='001' status='NEW' label='Молоко' style='14,1,#FF0000;;;;'/></ROWS>
    </PARAMS></data>
  </parameters>
  <actions>
    <action code='SAVE' key='F1' label='Сохранить' closeform='0' system='1' fontsize='16' fontstyle='1' fontcolor='#000000' backgroundcolor='#00FF00'>
      <object classcode='DOC' code='7'/></action>
    <action code='BACK' key='F10' label='Назад'/>
  </actions>
</form>";

        /// <summary>
        /// MoveToContent skips the XML declaration and whitespace and stops on the root start
        /// element, which is where buildPart is handed the reader here.
        /// </summary>
        static XmlReader Open(string xml)
        {
            XmlReader reader = XmlReader.Create(new StringReader(xml));
            reader.MoveToContent();
            return reader;
        }

        /// <summary>
        /// Gives the control's list entries, in list order, as key=value joined by '|'. For
        /// example, STORE's two items give 1=Склад 1|2=Склад 2.
        /// </summary>
        static string Items(ControlData c)
        {
            return string.Join("|", c.getList().Cast<DictionaryEntry>().Select(e => e.Key + "=" + e.Value));
        }

        [Fact]
        public void FormReadsTagsControlsDataAndActions()
        {
            Form form = new Form();
            form.buildPart(Open(FullForm));

            // The timer attribute comes back as the int 3000. onTimer's value is the first entry
            // of getTimerActions, and isSync is expected true for this tag.
            Assert.Equal(new object[] { "Приёмка", "MenuForm", "beep", 3000, true, "REFRESH" },
                new object[] { form.getLabel(), form.getFormClass(), form.getSoundFile(), form.getTimerInterval(), form.isSync(), form.getTimerActions()[0] });
            // The handler is looked up by its code attribute. Its actioncode and showmessage
            // values print as CLEAR and 1.
            ExceptionHandler eh = form.getExceptionHandler("EMPTY");
            Assert.Equal("CLEAR,1", eh.ActionCode + "," + eh.ShowMessage);

            ControlData[] c = form.getControls();
            // There is one control per metadata element, in metadata order: twelve types for
            // twelve elements. NOSUCH in data adds no control.
            Assert.Equal("string number checkbox date label button struct listbox graphic container containerlist image",
                string.Join(" ", c.Select(x => x.getType())));
            ControlData cell = c[0];
            // rows='x' is expected to read as 1 and the missing horizontallyscrolling as false.
            // The bartype and barprefix children give the first barcode type and prefix. CELL has
            // no data entry, so its data is null.
            Assert.Equal(new object[] { "CELL", "Ячейка", true, true, false, 1, 14, 1, "#FF0000", "#FFFFFF", 12, 2, "#0000FF", "#EEEEEE", "CODE128", "L", null },
                new object[] { cell.getCode(), cell.getLabel(), cell.isReadOnly(), cell.isExceptBarcode(), cell.isHorizontallyScrolling(), cell.getRows(),
                    cell.getFontSize(), cell.getFontStyle(), cell.getFontColor(), cell.getBackGroundColor(), cell.getLabelFontSize(), cell.getLabelFontStyle(),
                    cell.getLabelFontColor(), cell.getLabelBackGroundColor(), cell.getBarTypes()[0], cell.getBarPrefixes()[0], cell.getData() });
            // QTY's value '5' stays the string "5". OK has no readonly attribute, so it gives
            // false. GO takes its action from metadata and its caption from data.
            Assert.Equal(new object[] { 2, 10, "5", false, 3, true, "NEXT", "Дальше", 6, 3 },
                new object[] { c[1].getPrecision(), c[1].getMaxScale(), c[1].getData(), c[2].isReadOnly(), c[4].getRows(), c[4].isHorizontallyScrolling(),
                    c[5].getAction(), c[5].getData(), c[9].getMaxContainers(), c[9].getColumnsCount() });

            // A struct's data is its value attribute ('2'), separate from its items. The items are
            // keyed by code and map to their value text.
            Assert.Equal("2 1=Склад 1|2=Склад 2", c[6].getData() + " " + Items(c[6]));
            Assert.Equal("a=line", Items(c[7]));
            Assert.Equal("x=red", Items(c[8]));
            Assert.Equal("AAAA", c[11].getData());

            // Each container item is keyed by its code, and its value is a ContainerData. The data
            // 'A2' need not match any item's code.
            DictionaryEntry box = (DictionaryEntry)c[9].getList()[0];
            ContainerData cd = (ContainerData)box.Value;
            Assert.Equal("A2 A1 17 A1 1-1 3 1 #00FF00 CONTAINER",
                string.Join(" ", c[9].getData(), box.Key, cd.Id, cd.Label, cd.Place, cd.Plancount, cd.Fixedcount, cd.Color, cd.Status));
            // Both the row key and ListViewData.Code are the item code '001'. The style string
            // comes back verbatim.
            DictionaryEntry row = (DictionaryEntry)c[10].getList()[0];
            ListViewData lv = (ListViewData)row.Value;
            Assert.Equal("001 001 NEW Молоко 14,1,#FF0000;;;;", string.Join(" ", row.Key, lv.Code, lv.Status, lv.Label, lv.Style));

            ActionData[] a = form.getActions();
            // closeform='0' gives false and system='1' true. The object child supplies the class
            // code DOC and the code 7.
            Assert.Equal(new object[] { "SAVE", "F1", "Сохранить", false, true, 16, 1, "#000000", "#00FF00", "DOC", "7" },
                new object[] { a[0].getActionCode(), a[0].getKey(), a[0].getLabel(), a[0].isCloseForm(), a[0].isSystem(), a[0].getFontSize(),
                    a[0].getFontStyle(), a[0].getFontColor(), a[0].getBackGroundColor(), a[0].getObject().getObjClassCode(), a[0].getObject().getObjCode().ToString() });
            // BACK has none of these attributes, so the expected defaults are closeform true,
            // system false and no object.
            Assert.Equal(new object[] { "BACK", true, false, null }, new object[] { a[1].getActionCode(), a[1].isCloseForm(), a[1].isSystem(), a[1].getObject() });
        }

        [Fact]
        public void FormStopsAtItsEndAndEmptyElementsReadNothingMore()
        {
            // The form sits between sibling elements, so the test can tell whether buildPart reads
            // past its own end. QTY's value is written as an open-and-close pair rather than
            // self-closing.
            XmlReader reader = Open(@"<envelope><form label='A'><tag/><parameters>
                <metadata><PARAMS><QTY type='number'/><STORE type='struct'/><ROWS type='containerlist'/></PARAMS></metadata>
                <data><PARAMS><STORE value='1'/><ROWS value='r'/><QTY value='4'></QTY></PARAMS></data>
                </parameters><actions><action code='X'/><action code='Y'/></actions></form><next/><form label='B'/></envelope>");
            // Moves from envelope onto the form start element. buildPart is given the reader
            // there, the same place Open leaves it in the other tests.
            reader.Read();
            Form form = new Form();
            form.buildPart(reader);

            // buildPart stops on </form> itself, not after it, so a single Read reaches next.
            Assert.Equal(XmlNodeType.EndElement, reader.NodeType);
            Assert.Equal("form", reader.Name);
            Assert.True(reader.Read());
            Assert.Equal("next", reader.Name);
            ControlData[] c = form.getControls();
            // The expected values are 4, 1, 0 items, r, 0 items and 1. The self-closing STORE and
            // ROWS still keep their values but read no items or siblings, and QTY's rows default
            // to 1.
            Assert.Equal("4 1 0 r 0 1", string.Join(" ", c[0].getData(), c[1].getData(), c[1].getList().Count, c[2].getData(), c[2].getList().Count, c[0].getRows()));
            Assert.Equal("X Y", string.Join(" ", form.getActions().Select(x => x.getActionCode())));
        }

        /// <summary>
        /// Disposing the writer at the end of the using block flushes it into sb. Reading before
        /// that could see incomplete XML.
        /// </summary>
        static T RoundTrip<T>(Part written, T read) where T : Part
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                written.writePart(writer);
            }
            read.buildPart(Open(sb.ToString()));
            return read;
        }

        [Fact]
        public void MethodSessionAndResponsePartsRoundTrip()
        {
            MethodPart method = new MethodPart();
            method.setAction(1);
            method.setFacade(2);
            method.setFacadeCode("SAVE");
            // full sets every field, while codeOnly sets only the code. Together they check that
            // unset fields survive the round trip as unset.
            MethodObject full = new MethodObject();
            full.setObjClass(5);
            full.setObjClassCode("DOC");
            full.setObjState(3);
            full.setObjStateCode("NEW");
            full.setObjCode(7);
            MethodObject codeOnly = new MethodObject();
            codeOnly.setObjCode(8);
            method.addObject(full);
            method.addObject(codeOnly);

            MethodPart m = RoundTrip(method, new MethodPart());
            MethodObject[] o = m.getObjects();
            Assert.Equal("1 2 SAVE 2 5 DOC 3 NEW 7 8", string.Join(" ", m.getAction(), m.getFacade(), m.getFacadeCode(), o.Length,
                o[0].getObjClass(), o[0].getObjClassCode(), o[0].getObjState(), o[0].getObjStateCode(), o[0].getObjCode(), o[1].getObjCode()));
            // Fields never set on codeOnly are expected back as null, not as zero or an empty
            // string.
            Assert.Equal(new object[] { null, null, null, null }, new object[] { o[1].getObjClass(), o[1].getObjClassCode(), o[1].getObjState(), o[1].getObjStateCode() });

            SessionPart s = RoundTrip(new SessionPart("T1", "ivan", "pw", "app", "host", "mac", "ip", "http://x/exec", "http://x/logoff"), new SessionPart());
            Assert.Equal("T1 ivan pw app host mac ip http://x/exec http://x/logoff", string.Join(" ", s.getTicket(), s.getUsername(), s.getPassword(),
                s.getApplication(), s.getHost(), s.getMac(), s.getIP(), s.getUrlExec(), s.getUrlLogoff()));
            // A SessionPart built with no arguments comes back with an empty ticket but a null
            // username. So only the ticket is expected to be read back as empty text.
            SessionPart ticketOnly = RoundTrip(new SessionPart(), new SessionPart());
            Assert.Equal("", ticketOnly.getTicket());
            Assert.Null(ticketOnly.getUsername());

            ResponsePart response = new ResponsePart();
            response.setObject(full);
            Assert.Equal("7", RoundTrip(response, new ResponsePart()).getObject().getObjCode().ToString());
            // A response with no object written reads back with a null object.
            Assert.Null(RoundTrip(new ResponsePart(), new ResponsePart()).getObject());
            // Here the response element is self-closing and the object is its sibling. buildPart
            // must not take that following object as its own.
            XmlReader reader = Open("<reply><response/><object code='9'/></reply>");
            reader.Read();
            ResponsePart noObject = new ResponsePart();
            noObject.buildPart(reader);
            Assert.Null(noObject.getObject());
        }
    }
}
